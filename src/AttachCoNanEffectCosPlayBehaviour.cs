using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each time the cosplay object is enabled: after DelayTime raises OnDelayDisableed. The object stays
/// on, so entering the cosplay mode again runs it again.
/// </summary>
public class AttachCoNanEffectCosPlayBehaviour : MonoBehaviour
{
    public float DelayTime = 3f;

    public event EventHandler OnDelayDisableed;

    private void OnEnable()
    {
        StartCoroutine(DelayDisableCor());
    }

    IEnumerator DelayDisableCor()
    {
        yield return new WaitForSeconds(DelayTime);
        if (OnDelayDisableed != null)
        {
            OnDelayDisableed(gameObject, EventArgs.Empty);
        }
    }
}
