/*
 * Turns the gyroscope attitude into this object's rotation. Pitch follows the tilt directly,
 * clamped to minX..maxX, while yaw is accumulated from frame-to-frame changes and clamped to
 * minY..maxY. GetEluerAngles also sets speedY from the tilt.
 */
using UnityEngine;

public class GyroController : MonoBehaviour {
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    private float lastY;
    private bool defaultY = false;
    private bool gyroEnabled = true;
    private Vector3 baseOrientation = new Vector3(90,0,90);
    private float speedY = 2f;
    private float speedX = 6f;

	void OnEnable () {
        Input.gyro.enabled = true;
        lastY = GetEluerAngles().y;
    }
	void Update () {
        if (!gyroEnabled)
        {
            return;
        }
        Vector3 angles = GetEluerAngles();
        // The first reading that differs from the OnEnable one becomes the baseline, so that
        // frame's yaw change is zero.
        if (!defaultY && angles.y != lastY)
        {
              lastY = angles.y;
              defaultY = true;
        }
        float x = angles.x;
        float y = angles.y;
        // Angles above 180 count as negative: 330 gives (330 - 360) / 6 = -5, clamped to minX..0.
        if (x > 180)
        {
            x = Mathf.Clamp((x-360) / speedX, minX,0);
        }
        else
        {
            x = Mathf.Clamp(x / speedX, 0, maxX);
        }

        float currentY = y;
        y -= lastY;
        lastY = currentY;
        // Wraps across 0/360: a last value of 350 and a current value of 10 give -340, which
        // becomes 20.
        if (y < -180)
        { 
            y += 360;
        }else if (y > 180)
        {
            y -= 360;
        }
        y = (-y) / speedY + (transform.rotation.eulerAngles.y < 180 ? transform.rotation.eulerAngles.y : (transform.rotation.eulerAngles.y-360));
        y = Mathf.Clamp(y,minY,maxY);
        transform.rotation = Quaternion.Euler(-x, y, 0);       
  }

  /// <summary>
  /// 陀螺仪位置传感器移动
  /// </summary>
    public Vector3 GetEluerAngles()
    {
        Quaternion inputGyroAttitude = Quaternion.Euler(baseOrientation) * Quaternion.Euler(-Input.gyro.attitude.eulerAngles.x, -Input.gyro.attitude.eulerAngles.y, Input.gyro.attitude.eulerAngles.z);
        if (Input.gyro.attitude.eulerAngles.x > 180)
        {           
            // A tilt of 60 or 300 gives 1.5, and values below 1 near 90 or 270 are raised to 1.
            speedY = (Input.gyro.attitude.eulerAngles.x - 270) / 20;                      
        }
        else
        {
            speedY = (90 - Input.gyro.attitude.eulerAngles.x) / 20;          
        }
        if (speedY < 1)
        {
            speedY = 1;
        }       
        return inputGyroAttitude.eulerAngles;
    }
}
