/*
 * Serializable data for the music menu. It holds categories that list entries with image and path,
 * plus a flat list of songs, each naming its song, instrumental, lyric and animation files with a
 * camera index and timing values.
 */
using System;

[Serializable]
public class MusicMenuData
{
    public MusicMenuDataItem1[] items;
    public MenuDataMusic[] musics;

    /// <summary>
    /// Sizes both arrays with empty slots that are filled elsewhere.
    /// </summary>
    public MusicMenuData(int i,int j)
    {
        items = new MusicMenuDataItem1[i];
        musics = new MenuDataMusic[j];
    }

    /// <summary>
    /// Leaves the data unchanged.
    /// </summary>
    public void CheckData()
    {
        
  
    }
}

[Serializable]
public class MusicMenuDataItem1
{
    public string name;
    public int index;
    public string image;
    public string highlight;
    public string type;
    public MusicMenuDataItem2[] items;
}

[Serializable]
public class MusicMenuDataItem2
{
    public string name;
    public string image;
    public string path;
}

[Serializable]
public class MenuDataMusic
{
    public string name;
    public string type;
    public string song;
    public string instrument;
    public string lrc;
    public string anim;
    public int camera;
    public float strat;
    public float end;
    public float climaxstrat;
    public float climaxend;
}
