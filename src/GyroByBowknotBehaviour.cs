/*
 * Turns this transform with the device gyroscope while pulling it back toward the rotation it had
 * on enable. Each frame, the change in the gyro's Euler angles since the previous frame is added
 * to the current rotation. The result is then slerped toward baseRotation by deltaTime times
 * speed, and the yaw is clamped to the range -90 to 90 degrees.
 */
using UnityEngine;

public class GyroByBowknotBehaviour : MonoBehaviour
{

    Quaternion baseRotation;
    Vector3 lastAngle;
    Quaternion lastQuaternion;
    public float speed = 2;

    bool isGyroInit;
    bool gyroEnabled = true;
    Vector3 baseOrientation = new Vector3(0, 0, 0);

    void OnEnable()
    {
        Input.gyro.enabled = true;
        baseRotation = transform.rotation;
        lastAngle = GetEluerAngles();
    }

    void Update()
    {
        if (!gyroEnabled)
        {
            return;
        }

        Vector3 newAngle = GetEluerAngles();

        // The first reading that differs only resets the reference, so the jump from the
        // enable-time reading is never applied to the rotation.
        if (!isGyroInit && newAngle != lastAngle)
        {
            lastAngle = newAngle;
            isGyroInit = true;
        }

        var angles =transform.rotation.eulerAngles + newAngle - lastAngle;

        angles = Quaternion.Slerp(Quaternion.Euler(angles), baseRotation, Time.deltaTime * speed).eulerAngles;

        // eulerAngles returns values from 0 to 360, so y is mapped into -180 to 180 before
        // clamping; for example, 300 becomes -60.
        if (angles.y > 180)
        {
            angles.y -= 360;
        }
        if (angles.y > 90)
        {
            angles.y = 90;
        }


        if (angles.y < -90)
        {
            angles.y = -90;
        }


        transform.rotation = Quaternion.Euler(angles);

        lastAngle = newAngle;
    }

    public Vector3 GetEluerAngles()
    {
        // Negates the attitude's x and y Euler angles and keeps z; since baseOrientation is zero,
        // the first factor is the identity rotation.
        Quaternion iphone = Quaternion.Euler(baseOrientation)
                            * Quaternion.Euler(-Input.gyro.attitude.eulerAngles.x, -Input.gyro.attitude.eulerAngles.y, Input.gyro.attitude.eulerAngles.z);
        return iphone.eulerAngles;
    }
}
