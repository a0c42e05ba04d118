/*
 * Fades a SpriteRenderer's color with iTween. Each enable tweens from the sprite's current color
 * to TargetColor over Time seconds. When the linked AttachCoNanEffectCosPlayBehaviour raises
 * OnDelayDisableed, the color tweens from TargetColor back to OriColor. Both tweens run on the
 * sprite's GameObject and name OnColorUpdated as the per-step callback, which writes each value
 * back to the sprite.
 */
using System.Collections;
using UnityEngine;

public class CosPlayItweenChangeColorBehaviour : MonoBehaviour
{
    public SpriteRenderer Sprite;

    public AttachCoNanEffectCosPlayBehaviour AttachCoNanEffectCosPlayBehaviour;

    public  iTween.EaseType EaseType = iTween.EaseType.easeInOutExpo;

    public float Time = 1f;

    public float DelayTime = 0.1f;

    public Color TargetColor = Color.black;
    public Color OriColor = Color.white;

    private System.EventHandler _onDelayDisableed;

    // Start is called before the first frame update
    void Start()
    {
        if (AttachCoNanEffectCosPlayBehaviour)
        {
            // The lambda is kept in _onDelayDisableed so that OnDestroy can remove this exact
            // delegate instance.
            AttachCoNanEffectCosPlayBehaviour.OnDelayDisableed += _onDelayDisableed = (s, t) => { SetDisActive(); };
        }
    }

    private void OnDestroy()
    {
        if (AttachCoNanEffectCosPlayBehaviour)
        {
            AttachCoNanEffectCosPlayBehaviour.OnDelayDisableed -= _onDelayDisableed;
        }
    }

    private void OnEnable()
    {
        SetItweenColor();
    }

    public void SetDisActive()
    {
        SetInvertColor();
    }

    void SetItweenColor()
    {
        Hashtable ht = new Hashtable();
        ht.Add("from", Sprite.color);
        ht.Add("to", TargetColor);
        ht.Add("time", Time);
        ht.Add("onupdate", "OnColorUpdated");

        iTween.ValueTo(Sprite.gameObject, ht);
    }

    void SetInvertColor()
    {
        Hashtable ht = new Hashtable();
        // The return tween starts at TargetColor rather than the sprite's current color, so if the
        // forward tween has not finished, the color jumps to TargetColor first.
        ht.Add("from", TargetColor);
        ht.Add("to", OriColor);
        ht.Add("time", Time);
        ht.Add("onupdate", "OnColorUpdated");
        iTween.ValueTo(Sprite.gameObject, ht);
    }

    void OnColorUpdated(Color color)
    {
        Sprite.color = color;
    }
}
