/*
 * Orbits the camera around Target from touch input. Update turns a one-finger drag into yaw and
 * pitch, and a two-finger pinch into a step change of Distance. LateUpdate clamps the pitch and
 * places the camera Distance units back from Target along its rotation. The starting angles come
 * from the current transform.
 */
using UnityEngine;

public class TouchControlBehaviour : MonoBehaviour
{
	public GameObject Target;

	public float XCameraPos;

	public float Distance = 10.0f;


	public float XSpeed = 250.0f;

	public float YSpeed = 120.0f;


	public float YMinLimit = -20f;

	public float YMaxLimit = 80f;

	public float YCameraPos;

	private Rigidbody rigidbody;

	private Vector2 _lastPosition0;
	private Vector2 _lastPosition1;

	void Start()
	{
		var angles = transform.eulerAngles;
		XCameraPos = angles.y;
		YCameraPos = angles.x;

		rigidbody = GetComponent<Rigidbody>();

		if (rigidbody)
		{
			// Stops physics from rotating the body, so only this script sets the orientation.
			rigidbody.freezeRotation = true;
		}
	}


	void Update()
	{
		if (Input.touchCount == 1)
		{
			var touch= Input.GetTouch(0);
			if (touch.phase==TouchPhase.Moved)
			{
				XCameraPos += Input.GetAxis("Mouse X") * XSpeed * 0.02f;
				YCameraPos -= Input.GetAxis("Mouse Y") * YSpeed * 0.02f;
			}
			
		}
		if (Input.touchCount > 1)
		{
			var t1 = Input.GetTouch(0);
			var t2 = Input.GetTouch(1);
			// On the second finger's first frame only the baseline is recorded.
			if (t2.phase == TouchPhase.Began)
			{
				_lastPosition0 = t1.position;
				_lastPosition1 = t2.position;
			}
			else if (t1.phase == TouchPhase.Moved || t2.phase == TouchPhase.Moved)
			{
				//计算移动之后的的两个手指触摸的坐标
				Vector2 currentPosition0 = Input.GetTouch(0).position;
				Vector2 currentPosition1 = Input.GetTouch(1).position;
				//判断两个手指在移动时的状态
				if (TouchActionHelper.IsEnLarge(_lastPosition0, _lastPosition1, currentPosition0, currentPosition1))
				{
					if (Distance>3.0f)
					{
						// Distance moves in fixed 0.5 steps on each moved frame, whatever the
						// pinch speed; starting from the default 10 it stays between 3 and 18.5.
						Distance -= 0.5f;
					}
				}
				else
				{
					if (Distance<18.5f)
					{
						Distance+=0.5f;
					}
				}
				_lastPosition0 = currentPosition0;
				_lastPosition1 = currentPosition1;
			}
		}
	}
	void LateUpdate()
	{
		if (Target)
		{
			YCameraPos = TouchActionHelper.ClampAngle(YCameraPos, YMinLimit, YMaxLimit);
			var rotation = Quaternion.Euler(YCameraPos, XCameraPos, 0);
			// Rotating (0,0,-Distance) puts the camera behind Target on its view axis, so it keeps
			// facing Target.
			var position = rotation * new Vector3(0.0f, 0.0f, -Distance) + Target.transform.position;
			transform.rotation = rotation;
			transform.position = position;
		}
	}
}
