/*
 * Serializable data for an avatar menu. Each category (MenuDataItem1) holds selectable items,
 * parts, colors, materials and targets, and each item (MenuDataItem2) points at a window of its
 * category's colors through colorfrom and colorlength. CheckData clamps every window to the colors
 * array and fills null change arrays, which keeps randomColor and inColorRange in bounds. The
 * random methods treat the rare fields as weights.
 */
using System;

[Serializable]
public class MenuData
{
    public MenuDataItem1[] items;

    /// <summary>
    /// Creates i empty slots; the entries themselves are filled elsewhere.
    /// </summary>
    public MenuData(int i)
    {
        items = new MenuDataItem1[i];
    }

    public void CheckData()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // A category with no items gets empty color and part arrays.
            if (items[i].items.Length <= 0)
            {
                items[i].colors = null;
                items[i].colors = new MenuDataColor[0];
                items[i].parts = null;
                items[i].parts = new MenuDataPart[0];
            }
            for (int j = 0; j < items[i].items.Length; j++)
            {
                int colorfrom = items[i].items[j].colorfrom;
                // An out-of-range start resets to 0, so with 5 colors a colorfrom of 7 becomes 0.
                if (colorfrom < 0 || colorfrom >= items[i].colors.Length)
                {
                    items[i].items[j].colorfrom = colorfrom = 0;
                }
                int colorlength = items[i].items[j].colorlength;
                // A negative or overlong window is cut to what remains: with 5 colors, colorfrom 3
                // and length 4 become length 2.
                if (colorlength < 0 || colorfrom+colorlength > items[i].colors.Length)
                {
                    items[i].items[j].colorlength = items[i].colors.Length - colorfrom;
                }
                // Any null values array becomes an empty array, so later code can loop over it.
                for (int k = 0; k < items[i].items[j].changes.Length; k++)
                {
                    if (items[i].items[j].changes[k].values == null)
                    {
                        items[i].items[j].changes[k].values = new float[0];
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts each category once plus every supply entry: two categories with supply lengths 1 and
    /// 3 give 6.
    /// </summary>
    public int getloads()
    {
        int all = items.Length;
        for (int i = 0; i < items.Length; i++)
        {
            all += items[i].supply.Length;
        }
        return all;
    }
}

[Serializable]
public class MenuDataItem1
{
    public string name;
    public int index;
    public int[] supply;
    public int[] conflict;
    public string image;
    public string highlight;
    public int camera;
    public MenuDataItem2[] items;
    public MenuDataPart[] parts;
    public MenuDataColor[] colors;
    public MenuDataMat[] mats;
    public string[] targets;

    /// <summary>
    /// Weighted pick: with rare values 1 and 3, max is 4; rnd 0 picks index 0 and rnd 1 to 3 pick
    /// index 1. When all weights are zero, or there are no items, it returns 0.
    /// </summary>
    public int randomItem()
    {
        int i = 0;
        int max = 0;
        for (; i < items.Length; i++)
        {
            max += items[i].rare;
        }
        if (max <= 0)
        {
            return 0;
        }
        int rnd = UnityEngine.Random.Range(0, max);
        for (i = 0; i < items.Length; i++)
        {
            rnd -= items[i].rare;
            if (rnd < 0)
            {
                break;
            }
        }
        return i;
    }

    /// <summary>
    /// The same weighted pick over the item's color window, returning an index into colors. It
    /// returns colorfrom when the window's weights sum to zero. The window must already be in
    /// range, as CheckData ensures.
    /// </summary>
    public int randomColor(int index2)
    {
        int i = items[index2].colorfrom;
        int max = 0;
        for (; i < items[index2].colorfrom + items[index2].colorlength; i++)
        {
            max += colors[i].rare;
        }
        if (max <= 0)
        {
            return items[index2].colorfrom;
        }
        int rnd = UnityEngine.Random.Range(0, max);
        for (i = items[index2].colorfrom; i < items[index2].colorfrom + items[index2].colorlength; i++)
        {
            rnd -= colors[i].rare;
            if (rnd < 0)
            {
                break;
            }
        }
        return i;
    }
}

[Serializable]
public class MenuDataItem2
{
    public string name;
    public string image;
    public string type;
    public string path;
    public int colorfrom;
    public int colorlength;
    public int rare;
    public int[] mutex;
    public AvatarDataPart[] changes;
    public string[] conflict;

    /// <summary>
    /// With colorfrom 2 and colorlength 3 the window is 2 to 4, so 3 returns 3 and 5 falls back to
    /// 2.
    /// </summary>
    public int inColorRange(int colorindex)
    {
        if (colorindex >= colorfrom && colorindex < colorfrom + colorlength)
        {
            return colorindex;
        }
        return colorfrom;
    }
}

[Serializable]
public class MenuDataPart
{
    public string name;
    public string image;
    public string[] gameobject;
    public MenuDataSlider[] sliders;
}

[Serializable]
public class MenuDataColor
{
    public string name;
    public string path;
    public float H;
    public float S;
    public float V;
    public float R;
    public float G;
    public float B;
    public int rare;
    public MenuDataSlider A;
}

[Serializable]
public class MenuDataMat
{
    public string name;
    public string gameobject;
    public int no;

    /// <summary>
    /// Two materials match only when name, gameobject and no all match.
    /// </summary>
    public bool Equal(MenuDataMat equal)
    {
        if (name != equal.name)
        {
            return false;
        }
        if (gameobject != equal.gameobject)
        {
            return false;
        }
        if (no != equal.no)
        {
            return false;
        }
        return true;
    }
}

[Serializable]
public class MenuDataSlider
{
    public string type;
    public float min;
    public float max;

    /// <summary>
    /// The float overload of Random.Range can return both min and max.
    /// </summary>
    public float randomValue()
    {
        return UnityEngine.Random.Range(min, max);
    }
}
