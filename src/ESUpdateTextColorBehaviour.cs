/*
 * Once enabled, fades CurText's color to TargetColor and back to OriColor without end. The
 * oncomplete callback of each fade starts the next one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ESUpdateTextColorBehaviour : MonoBehaviour
{
    public Text CurText;
    public iTween.EaseType EaseType = iTween.EaseType.easeInOutExpo;
    public float Time = 1f;
    public float DelayTime = 0.1f;
    public Color TargetColor = Color.black;
    public Color OriColor = Color.white;
    void OnEnable()
    {
        SetItweenColor();
    }

    void SetItweenColor()
    {
        System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
        // Only this first fade starts from the current color; later forward fades start from
        // OriColor, where the return fade ended.
        hashTable.Add("from", CurText.color);
        hashTable.Add("to", TargetColor);
        hashTable.Add("time", Time);
        hashTable.Add("delay", DelayTime);
        hashTable.Add("onupdate", "OnColorUpdated");
        // iTween sends the update and complete callbacks to CurText's gameObject, so the loop runs
        // only if this component sits on that object.
        hashTable.Add("oncomplete", "AnimationEnd");
        iTween.ValueTo(CurText.gameObject, hashTable);
    }

    void SetInvertColor()
    {
        System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
        hashTable.Add("from", TargetColor);
        hashTable.Add("to", OriColor);
        hashTable.Add("time", Time);
        // DelayTime is waited before each leg, not only the first.
        hashTable.Add("delay", DelayTime);
        hashTable.Add("onupdate", "OnColorUpdated");
        hashTable.Add("oncomplete", "AnimationEndInVert");
        iTween.ValueTo(CurText.gameObject, hashTable);
    }

    void AnimationEnd()
    {
        SetInvertColor();
    }

    void AnimationEndInVert()
    {
        SetItweenColor();
    }

    void OnColorUpdated(Color color)
    {
        CurText.color = color;
    }
}
