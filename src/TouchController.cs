/*
 * Applies single-touch movement through TouchActionHelper on every frame that has a touch and,
 * when IsScale is set, scales the object uniformly by pinching.
 */
using UnityEngine;

public class TouchController : MonoBehaviour
{
	private static int count = 0;
	private Vector3 touchposition;
	private Touch oldTouch0;
	private Touch oldTouch1;
	public bool IsScale = false;
	private void Update()
	{
		if (Input.touchCount <= 0)
		{
			return;
		}
		count += Input.touchCount;
		TouchActionHelper.SingleMoveTouch(this.gameObject, touchposition);
		if (!IsScale)
		{
			return;
		}
		if (Input.touchCount <= 1)
		{
			return;
		}

		//双指缩放功能代码
		Touch newTouch1 = Input.GetTouch(0);
		Touch newTouch2 = Input.GetTouch(1);

		if (newTouch2.phase == TouchPhase.Began)
		{
			oldTouch0 = newTouch1;
			oldTouch1 = newTouch2;
			return;
		}

		float oldDis = Vector2.Distance(oldTouch0.position, oldTouch1.position);
		float newDis = Vector2.Distance(newTouch1.position, newTouch2.position);
		float offset = newDis - oldDis;
		// Each 100 pixels of change in finger spacing adds 1 to every axis; for example, spacing
		// going from 300 to 350 pixels adds 0.5.
		float scale = offset / 100f;

		Vector3 localScale = transform.localScale;
		Vector3 scaleV = new Vector3(localScale.x + scale, localScale.y + scale, localScale.z + scale);

		// A step that would take any axis below 0.05 is dropped, but the baselines below still
		// advance.
		if (scaleV.x >= 0.05f && scaleV.y >= 0.05f && scaleV.z >= 0.05f)
			transform.localScale = scaleV;
		//备份上一次触摸点的位置，用于对比
		oldTouch0 = newTouch1;
		oldTouch1 = newTouch2;
	}
}
