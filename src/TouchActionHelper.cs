using UnityEngine;

public static class TouchActionHelper
{
    /// <summary>
    /// True when the two fingers are farther apart than they were.
    /// </summary>
    public static bool IsEnLarge(Vector2 oldPosition0, Vector2 oldPosition1, Vector2 newPosition0, Vector2 newPosition1)
    {
        return Vector2.Distance(newPosition0, newPosition1) > Vector2.Distance(oldPosition0, oldPosition1);
    }

    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }
        if (angle > 360f)
        {
            angle -= 360f;
        }
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// While one finger drags, obj follows it at its own depth in front of the main camera, moved
    /// by offset.
    /// </summary>
    public static void SingleMoveTouch(GameObject obj, Vector3 offset)
    {
        if (Input.touchCount != 1 || Input.GetTouch(0).phase != TouchPhase.Moved)
        {
            return;
        }
        Camera cam = Camera.main;
        Vector2 touchPosition = Input.GetTouch(0).position;
        float depth = Vector3.Dot(obj.transform.position - cam.transform.position, cam.transform.forward);
        obj.transform.position = cam.ViewportToWorldPoint(new Vector3(touchPosition.x / Screen.width, touchPosition.y / Screen.height, depth)) + offset;
    }
}
