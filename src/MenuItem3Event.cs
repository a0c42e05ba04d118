/*
 * Passes a click on a music list entry to the MusicMenuController above it, with this entry's
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItem3Event : MonoBehaviour {
    public int index;
    public int music;
    public Image image;
    public Text text;
    public Text time;

    public void MusicMenuEvent()
    {
        GetComponentInParent<MusicMenuController>().MusicItem4Event(index);
    }
}
