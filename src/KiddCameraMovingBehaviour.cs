/*
 * Moves this object with iTween and grows the caption RectTransform Tran with DOTween when the
 * speech behaviour raises its start event, then stops both and snaps them back on its end event.
 * Start resets first, so both begin at the stored origin and the original caption scale. The start
 * and end handlers share the reset values, so a new start always animates from that reset state.
 */
using System.Security;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KiddCameraMovingBehaviour : MonoBehaviour
{
    public AttachKiddEffectAvatarBySpeechBehaviour AttachKiddEffectAvatarBySpeechBehaviour;

    public RectTransform Tran;
    public iTween.EaseType EaseType = iTween.EaseType.easeInOutExpo;
    public float Speed = 10;
    public float CurTime = 3.2f;
    public float DelayTime = 0.1f;
    public Vector3 CurVector3 = new Vector3(0f, 0f, 3f);
    /// <summary>
    /// Reset target in world space, since ReSetPositionAction writes it to transform.position
    /// rather than localPosition.
    /// </summary>
    private Vector3 oriPosition = new Vector3(0, 0, 0);

    public Vector3 CurBuildStrTextScale = new Vector3(2.5f, 2.5f, 2.5f);
    public Vector3 OriBuildStrTextScale = new Vector3(1.9f, 1.9f, 1.9f);
    public float BuildTime=2f;

    void Start()
    {
        ReSetPositionAction();

        // Without this reference no handlers are subscribed, and the object simply stays at its
        // reset state.
        if (AttachKiddEffectAvatarBySpeechBehaviour != null)
        {
            //开始
            AttachKiddEffectAvatarBySpeechBehaviour.OnStartMoveCameraed += (s, t) =>
            {
                Debug.Log("xumolashang");
                SetItweenPosition(CurVector3);
                SetBuildingTranScale();
            };

            //结束
            AttachKiddEffectAvatarBySpeechBehaviour.OnEndMoveCameraed += (s, t) =>
            {
                // Stops this camera's iTween move and the caption's scale tween first, otherwise an
                // unfinished tween would keep pulling them away after the reset.
                iTween.Stop(gameObject);
                Tran.DOKill();
                Debug.Log("xumolaxia");
                ReSetPositionAction();
            };
        }
    }

    private void SetBuildingTranScale()
    {
        // Tweens localScale from its current value, e.g. 1.9 to 2.5 over BuildTime = 2 seconds.
        Tran.DOScale(CurBuildStrTextScale, BuildTime);
    }

    private void SetItweenPosition(Vector3 pos)
    {
        // iTween reads its options from this table by key name, so each key must be spelled
        // exactly as iTween expects.
        var hashtable = new System.Collections.Hashtable();
        hashtable.Add("easeType", EaseType);
        hashtable.Add("speed", Speed);
        hashtable.Add("time", CurTime);
        hashtable.Add("delay", DelayTime);
        hashtable.Add("position", pos);
        // No "islocal" key is given, so the target is a world position, matching the world-space
        // reset.
        iTween.MoveTo(gameObject, hashtable);
    }

    public void ReSetPositionAction()
    {
        transform.position = oriPosition;
        // Restores the caption scale as well, so the next start grows it from 1.9 again.
        Tran.localScale = OriBuildStrTextScale;
    }
}
