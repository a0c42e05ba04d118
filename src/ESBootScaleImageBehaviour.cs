/*
 * While enabled, pulses this object's scale with iTween. Every 2 seconds it alternately tweens
 * toward CurVector3 and back to OriVector3, with the settings in the public fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ESBootScaleImageBehaviour : MonoBehaviour
{
    public iTween.EaseType EaseType = iTween.EaseType.easeInOutExpo;
    public float Speed = 10f;
    public float Time = 1f;
    public float DelayTime = 0.1f;
    public Vector3 OriVector3 = new Vector3(1f, 1f, 1f);
    public Vector3 CurVector3 = new Vector3(0.5f, 0.5f, 0.5f);
    void OnEnable()
    {
        StartCoroutine("WaitForScaleCor");
    }

    void OnDisable()
    {
        // Stopping by name works because the coroutine was started by name.
        StopCoroutine("WaitForScaleCor");
    }

    IEnumerator WaitForScaleCor()
    {
        while (this.enabled)
        {
            // Each wait counts from when the previous tween started, not from when it finished.
            yield return new WaitForSeconds(2f);
            SetItweenScale(CurVector3);
            yield return new WaitForSeconds(2f);
            SetItweenScale(OriVector3);
        }
    }


    void SetItweenScale(Vector3 scaleVector3)
    {
        System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
        hashTable.Add("easeType", EaseType);
        hashTable.Add("speed", Speed);
        hashTable.Add("time", Time);
        hashTable.Add("delay", DelayTime);
        hashTable.Add("scale", scaleVector3);
        iTween.ScaleTo(this.gameObject, hashTable);
    }
}
