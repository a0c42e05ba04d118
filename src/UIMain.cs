/*
 * Pauses game time, then slides the child named "Image" to the world origin and fades it out, each
 * over one second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIMain : UIBehaviour
{
    void Start()
    {
        Time.timeScale = 0;
        // Find returns null when no child is named "Image", and GetComponent then throws.
        Image maskImage = transform.Find("Image").GetComponent<Image>();
        // maskImage.rectTransform 就是 Image 的 RectTransform
        maskImage.rectTransform.DOMove(Vector3.zero, 1f)
                               // 忽略时间缩放
                               .SetUpdate(true)
                               // easing
                               .SetEase(Ease.Unset)
                               .onComplete = () => { Debug.Log("移动完毕事件"); };

        maskImage.DOFade(0f, 1f).onComplete = () => { Debug.Log("褪色完毕事件"); };
    }

    void OnDrag(GameObject go)
    {
      Debug.Log(go.name);
    }
}
