/*
 * Serializable selection record: index starts as itemsCount zeros, while music and all lasts
 * entries of lastmusic start at -1.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;

[System.Serializable]
public class MusicDataSet
{
    public int[] index;
    public int[] lastmusic;
    public int music;
    public MusicDataSet(int itemsCount,int lasts)
    {
        this.index = new int[itemsCount];
        this.lastmusic = new int[lasts];
        this.music = -1;
        for (int i = 0; i < lasts; i++)
        {
            this.lastmusic[i] = -1;
        }
    }
}
