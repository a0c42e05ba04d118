/*
 * Serializable tree of sets, items and parts, where each part holds float values. Each item also
 * keeps an index, a check flag, a color index and a color value. The constructors size every
 * level, but AvatarDataSet leaves its item entries null.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class AvatarDataSets
{
    public AvatarDataSet[] sets;

    public AvatarDataSets(int setsCount,int itemsCount)
    {
        this.sets = new AvatarDataSet[setsCount];
        for (int i = 0; i < setsCount; i++)
        {
            this.sets[i] = new AvatarDataSet(itemsCount);
        }
    }
}
[System.Serializable]
public class AvatarDataSet
{
    public AvatarDataItem[] items;
    public AvatarDataSet(int itemsCount)
    {
        this.items = new AvatarDataItem[itemsCount];
    }
}
[System.Serializable]
public class AvatarDataItem
{
    public int index;
    public bool check;
    public AvatarDataPart[] parts;
    public int colorindex;
    public float colorvalue;

    /// <summary>
    /// Defaults are index 0, unchecked, color index 0 and color value 1, with partCount parts of
    /// six zeros.
    /// </summary>
    public AvatarDataItem(int partCount)
    {
        this.index = 0;
        this.check = false;
        this.colorvalue = 1;
        this.colorindex = 0;
        this.parts = new AvatarDataPart[partCount];
        for (int i = 0; i < partCount; i++)
        {
            this.parts[i] = new AvatarDataPart(6);
        }
    }

    /// <summary>
    /// Any part without exactly six values is replaced by six zeros, so a four-value part loses its
    /// values.
    /// </summary>
    public void checkPart()
    {
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i].values.Length != 6) {
                parts[i] = null;
                parts[i] = new AvatarDataPart(6);
            }
        }
    }
}

[System.Serializable]
public class AvatarDataPart
{
    public float[] values;

    public AvatarDataPart(int valueCount)
    {
        this.values = new float[valueCount];
    }

    /// <summary>
    /// The loop breaks at the first nonzero value, leaving i below Length. {0,0,0.5,0,0,0} stops at
    /// 2 and returns true; all zeros end at 6 and return false.
    /// </summary>
    public bool isPartChange()
    {
        int i = 0;
        for (i = 0; i < values.Length; i++)
        {
            if (values[i] != 0)
            {
                break;
            }
        }
        if (i != values.Length)
        {
            return true;
        }
        return false;
    }

    public void clear()
    {
        for (int i = 0; i < values.Length; i++)
        {
            this.values[i] = 0;
        }
    }
}
