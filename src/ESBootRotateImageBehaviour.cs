/*
 * Spins this object Angle degrees about its z axis each frame, in a direction set by IsClockwise.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ESBootRotateImageBehaviour : MonoBehaviour
{
    public bool IsClockwise;
    public int Speed = 10;
    public float Angle = 5f;
    int x;

    void Update()
    {
        // Only the sign of x matters, because Rotate uses the axis direction, not its length.
        x += Speed;
        if (!IsClockwise)
        {
            transform.Rotate(new Vector3(0, 0, x), Angle);
        }
        else
        {
            transform.Rotate(new Vector3(0, 0, -x), Angle);
        }
    }
}
