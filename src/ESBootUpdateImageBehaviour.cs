/*
 * While enabled, fades Sprite toward TargetColor and back to OriColor in a loop. The waits between
 * fades are set by ToSetItweenTime and ToSetInvertItweenTime, and each fade lasts Time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ESBootUpdateImageBehaviour : MonoBehaviour
{

    public Image Sprite;
    public iTween.EaseType EaseType = iTween.EaseType.easeInOutExpo;
    public float Time = 1f;
    public float DelayTime = 0.1f;
    public Color TargetColor = Color.black;
    public Color OriColor = Color.white;

    public float ToSetItweenTime = 2f;
    public float ToSetInvertItweenTime = 2f;
    void OnEnable()
    {
        StartCoroutine("SetItweenCor");
    }

    void OnDisable()
    {
        StopCoroutine("SetItweenCor");
    }

    IEnumerator SetItweenCor()
    {
        while (this.enabled)
        {
            yield return new WaitForSeconds(ToSetItweenTime);
            SetItweenColor();
            yield return new WaitForSeconds(ToSetInvertItweenTime);
            SetInvertColor();
        }
    }

    /// <summary>
    /// Fades straight back to OriColor, starting from TargetColor.
    /// </summary>
    public void SetDisActive()
    {
        SetInvertColor();
    }

    void SetItweenColor()
    {
        System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
        // The forward fade starts from the current color, while the return fade always starts from
        // TargetColor.
        hashTable.Add("from", Sprite.color);
        hashTable.Add("to", TargetColor);
        hashTable.Add("time", Time);
        hashTable.Add("onupdate", "OnColorUpdated");
        // iTween sends OnColorUpdated to Sprite's gameObject, so this handler runs only if this
        // component sits on that object.
        iTween.ValueTo(Sprite.gameObject, hashTable);
    }

    void SetInvertColor()
    {
        System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
        hashTable.Add("from", TargetColor);
        hashTable.Add("to", OriColor);
        hashTable.Add("time", Time);
        hashTable.Add("onupdate", "OnColorUpdated");
        iTween.ValueTo(Sprite.gameObject, hashTable);
    }

    void OnColorUpdated(Color color)
    {
        Sprite.color = color;
    }
}
