/*
 * Passes clicks on second-level, part and color entries to the AvatarMenuController above it, each
 * through its own handler and with this entry's index.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItem2Event : MonoBehaviour {
    public int index;
    public Image image;
    public GameObject check;

    void Start () {
    }

    void Update () {
    }

    public void AvatarMenuEvent()
    {
        GetComponentInParent<AvatarMenuController>().MenuItem2Event(index);
    }

    public void PartMenuEvent()
    {
        GetComponentInParent<AvatarMenuController>().MenuItem3Event(index);
    }

    public void ColorMenuEvent()
    {
        GetComponentInParent<AvatarMenuController>().MenuItem4Event(index);
    }
}
