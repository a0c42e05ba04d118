/*
 * Sets up the status and navigation bars at startup through ApplicationChrome and mutes audio; two
 * string-keyed methods map the codes "0" to "3" onto bar states for other callers.
 */
using UnityEngine;

public class StatusBarTest : MonoBehaviour
{
    public AudioListener AudioListener;

    // Use this for initialization
    void Start()
    {
        // Undims the bars and gives both the same color before choosing the
        // translucent-over-content status bar.
        ApplicationChrome.dimmed = false;
        ApplicationChrome.statusBarColor = ApplicationChrome.navigationBarColor = 0x000000;
        ShowStatusBarMode("2");
        // Because the field shares its type's name, this resolves to the static
        // AudioListener.volume, muting all audio whether or not the field is assigned.
        AudioListener.volume = 0f;
    }

    public void ShowStatusBarMode(string flag)
    {
        // Any string other than "0" to "3" leaves the current state unchanged.
        switch (flag)
        {
            case "0":
                ApplicationChrome.statusBarState = ApplicationChrome.States.Visible;
                break;
            case "1":
                ApplicationChrome.statusBarState = ApplicationChrome.States.VisibleOverContent;
                break;
            case "2":
                ApplicationChrome.statusBarState = ApplicationChrome.States.TranslucentOverContent;
                break;
            case "3":
                ApplicationChrome.statusBarState = ApplicationChrome.States.Hidden;
                break;
            default:
                break;
        }
    }

    public void ShowNavigationBarMode(string flag)
    {
        switch (flag)
        {
            case "0":
                ApplicationChrome.navigationBarState = ApplicationChrome.States.Visible;
                break;
            case "1":
                ApplicationChrome.navigationBarState = ApplicationChrome.States.VisibleOverContent;
                break;
            case "2":
                ApplicationChrome.navigationBarState = ApplicationChrome.States.TranslucentOverContent;
                break;
            case "3":
                ApplicationChrome.navigationBarState = ApplicationChrome.States.Hidden;
                break;
            default:
                break;

        }
    }
}
