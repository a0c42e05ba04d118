/*
 * Requests webcam permission at startup and, once granted, waits half a second before loading the
 * Main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneBehaviour : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine("RequestUserAuthorizationCor");
    }

    public IEnumerator RequestUserAuthorizationCor()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        // A refusal simply ends the coroutine and the current scene stays.
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            yield return new WaitForSeconds(0.5f);
            SceneManager.LoadScene("Main");
        }
    }
}
