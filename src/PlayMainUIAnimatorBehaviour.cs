/*
 * On each enable, sets Anim's Open bool to true when Anim is assigned and IsMain is set.
 */
using UnityEngine;

public class PlayMainUIAnimatorBehaviour : MonoBehaviour
{
    public Animator Anim;

    public bool IsMain = false;

    public string AnimName = "MainMenu";

    void OnEnable()
    {
        if (Anim != null && IsMain)
        {
            Anim.SetBool("Open", true);
        }
    }
}
