using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks speech results from the native app against HeroNames; a match shows the avatar of the
/// same index for ShowTime seconds. Results that come while one is shown are ignored.
/// </summary>
public class AttachKiddEffectAvatarBySpeechBehaviour : MonoBehaviour
{
    public List<string> HeroNames = new List<string>();

    public List<GameObject> AvatarObjs = new List<GameObject>();

    public float ShowTime = 5f;

    public event EventHandler OnCheckedStarted;
    public event EventHandler OnCheckedEnded;
    public event EventHandler OnStartMoveCameraed;
    public event EventHandler OnEndMoveCameraed;

    private bool _isChecking;
    private GameObject _avatar;

    public void GetResult(string result)
    {
        if (_isChecking)
        {
            return;
        }
        for (int i = 0; i < HeroNames.Count; i++)
        {
            if (result.Contains(HeroNames[i]))
            {
                StartCoroutine(ShowAvatarCor(AvatarObjs[i]));
                return;
            }
        }
    }

    IEnumerator ShowAvatarCor(GameObject avatar)
    {
        _isChecking = true;
        _avatar = avatar;
        RaiseEvent(OnCheckedStarted);
        avatar.SetActive(true);
        RaiseEvent(OnStartMoveCameraed);
        yield return new WaitForSeconds(ShowTime);
        EndShow();
    }

    void EndShow()
    {
        _avatar.SetActive(false);
        RaiseEvent(OnEndMoveCameraed);
        _isChecking = false;
        RaiseEvent(OnCheckedEnded);
    }

    void RaiseEvent(EventHandler handler)
    {
        if (handler != null)
        {
            handler(gameObject, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Deactivating the object stops a running show's coroutine, so the show is ended here as the
    /// coroutine would have ended it.
    /// </summary>
    private void OnDisable()
    {
        if (_isChecking)
        {
            EndShow();
        }
    }
}
