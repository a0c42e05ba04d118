/*
 * Moves a camera found by tag between preset poses. Play tweens the camera to one CameraTrack, or
 * back to the pose it had at start. Zoom slides the camera along a line from that start pose
 * toward the pose of track targetMax or track targetMin. Start has to run first, because it
 * records the start pose and the offsets that Zoom scales. iTween calls UpdatePosition and
 * UpdateRotation by name on this object to deliver each tween frame to the camera.
 */
using UnityEngine;

public class CameraPathController : MonoBehaviour
{
    GameObject camera;
    public CameraTrack[] cameraTracks;

	Vector3 originPosition;
	Vector3 originRotation;
	Vector3 distanceMin;
	Vector3 distanceMax;
	Vector3 rotationMin;
	Vector3 rotationMax;

	/// <summary>
	/// Ease type and duration of the most recent Play; the tween back to the start pose reuses
	/// them.
	/// </summary>
	string lastType = "easeInOutExpo";
	float lastTime = 1f;
	/// <summary>
	/// Zoom amount, clamped to [-1, 1]: positive moves toward track targetMax, negative toward
	/// track targetMin, 0 is the start pose. A return to the start pose resets it to 0.
	/// </summary>
	float slider;

	public int targetMin = 1;
	public int targetMax = 4;
	public float speed = 0.001f;
	public int current = -1;

	// Use this for initialization
	void Start ()
	{
		camera = GameObject.FindGameObjectWithTag("FaceUnityCamera");
		if (camera != null) {
			originPosition = camera.transform.position;
			// Stored in signed form (-180 to 180) so that rotation offsets and tween start values
			// don't wrap across 0/360.
			originRotation = EulerAngle(camera.transform.eulerAngles);
		}

		// Only y and z offsets are kept and x stays 0, so Zoom never moves the camera sideways.
		// cameraTracks must hold an entry at index targetMax.
		distanceMax = new Vector3(0f, cameraTracks[targetMax].position.y - originPosition.y, cameraTracks[targetMax].position.z - originPosition.z);
		distanceMin = new Vector3(0f, cameraTracks[targetMin].position.y - originPosition.y, cameraTracks[targetMin].position.z - originPosition.z);
		rotationMax = new Vector3(cameraTracks[targetMax].rotation.x - originRotation.x, cameraTracks[targetMax].rotation.y - originRotation.y, cameraTracks[targetMax].rotation.z - originRotation.z);
		rotationMin = new Vector3(cameraTracks[targetMin].rotation.x - originRotation.x, cameraTracks[targetMin].rotation.y - originRotation.y, cameraTracks[targetMin].rotation.z - originRotation.z);
	}

    public void Play(int index) {

        if (camera == null) {
            return;
        }

		if (index < 0  || index >= cameraTracks.Length) {
			// Any out-of-range index, including -1, means return to the start pose with the last
			// ease and duration. iTween sends the onupdate method names to this gameObject.
			iTween.ValueTo(gameObject, iTween.Hash("from", camera.transform.position, "to", originPosition, "onupdate", "UpdatePosition", "easeType", lastType, "time", lastTime));
			iTween.ValueTo(gameObject, iTween.Hash("from", EulerAngle(camera.transform.eulerAngles), "to", originRotation, "onupdate", "UpdateRotation", "easeType", lastType, "time", lastTime));
            current = -1;
			slider = 0;
			return;
        }

		// Saved before tweening so that a later return uses this track's timing.
		lastTime = cameraTracks[index].time;
		lastType =  cameraTracks[index].type;

        iTween.ValueTo(gameObject, iTween.Hash("from", camera.transform.position, "to", cameraTracks[index].position, "onupdate", "UpdatePosition", "easeType", lastType, "time", lastTime));
        iTween.ValueTo(gameObject, iTween.Hash("from", EulerAngle(camera.transform.eulerAngles), "to", cameraTracks[index].rotation, "onupdate", "UpdateRotation", "easeType", lastType, "time", lastTime));

        current = index;
    }

	public void Zoom(float offset) {
		// Example: with speed 0.001, an offset of 500 adds 0.5 to slider.
		slider += offset * speed;

		if (slider > 0f) {
			if (slider >= 1f) {
				slider = 1f;
			}
			camera.transform.position = new Vector3(originPosition.x + distanceMax.x * slider, originPosition.y + distanceMax.y * slider, originPosition.z + distanceMax.z * slider);
			// The rotation is reset to the start pose before each Rotate, so turns don't pile up
			// across calls.
			camera.transform.eulerAngles = originRotation;
			camera.transform.Rotate(rotationMax * slider);
		}
		else {
			if (slider <= -1f) {
				slider = -1f;
			}
			// Here slider is negative, so subtracting gives a positive fraction: slider -0.5
			// places the camera at the start position plus 0.5 × distanceMin.
			camera.transform.position = new Vector3(originPosition.x - distanceMin.x * slider, originPosition.y - distanceMin.y * slider, originPosition.z - distanceMin.z * slider);
			camera.transform.eulerAngles = originRotation;
			camera.transform.Rotate(-rotationMin * slider);
		}
	}

	public void UpdatePosition(Vector3 position)
	{
		camera.transform.position = position;
	}

	public void UpdateRotation(Vector3 rotation)
	{
		camera.transform.eulerAngles = rotation;
	}

	/// <summary>
	/// Maps each angle from [0, 360) to [-180, 180). Example: 270 becomes -90, while 90 stays 90.
	/// </summary>
	public Vector3 EulerAngle(Vector3 eulerAngle) {
		return new Vector3(eulerAngle.x < 180f ? eulerAngle.x : eulerAngle.x - 360f, eulerAngle.y < 180f ? eulerAngle.y : eulerAngle.y - 360f, eulerAngle.z < 180f ? eulerAngle.z : eulerAngle.z - 360f);
	}

    /// <summary>
    /// Returns true while no track is current, for example after a return to the start pose.
    /// </summary>
    public bool IsAction() {
        if (current < 0 ) {
            return true;
        }

        return cameraTracks[current].action;
    }
}
[System.Serializable]
public class CameraTrack{
    public string name;
	public string type;
    public Vector3 position;
    public Vector3 rotation;
	public float time;
    public bool action;
}
