/*
 * Passes a click on a first-level menu entry to the AvatarMenuController above it, with this
 * entry's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItem1Event : MonoBehaviour {
    public int index;
    public Image image;
    public GameObject highlight;
    public GameObject check;

    void Start () {
    }

    void Update () {
    }

    public void AvatarMenuEvent()
    {
        GetComponentInParent<AvatarMenuController>().MenuItem1Event(index);
    }
}
