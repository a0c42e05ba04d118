/*
 * Turns an eye object each frame to follow one tracked face's pupil position. Start caches the
 * parent face-id component, its pupil data and the object's rest pose. Update restores that pose,
 * builds a gaze direction from the first two pupil values and rotates the object about its
 * renderer's bounds center.
 */
using UnityEngine;
using FaceunityUnity;
public class SetEyesController : MonoBehaviour {
	private Quaternion _curRotation0;
	private Vector3 _curPosition0;
	public Renderer _curRenderer;
	private GetMutilPeopleFaceIdBehaviour _getMutilPeopleFaceIdBehaviour;
    private CFaceUnityCoefficientSet _mPupilPosData;
	void Start () {
        if (_getMutilPeopleFaceIdBehaviour == null)
        {
            _getMutilPeopleFaceIdBehaviour = GetComponentInParent<GetMutilPeopleFaceIdBehaviour>();
        }
        if (_curRenderer == null) {
			_curRenderer = GetComponent<Renderer> ();
		}
		if (_getMutilPeopleFaceIdBehaviour != null) {
			_mPupilPosData = _getMutilPeopleFaceIdBehaviour.GetMPupilPosData ();
		}
		_curRotation0 = transform.localRotation;
		_curPosition0 = transform.localPosition;
	}
	void Update () {
        if (FaceunityWorker.fu_IsTracking() <= _getMutilPeopleFaceIdBehaviour.FaceId) {
            return;
        }
        if (_mPupilPosData == null) {
			return;
		}
		NeedPupilPositionUpdateFlag ();
		// Restoring the rest pose first keeps the rotations from adding up over frames.
		transform.localRotation = _curRotation0;
		transform.localPosition = _curPosition0;
		Vector3 direC0 = new Vector3 (0.0f, 0.0f, -1.0f);
		// The horizontal value is scaled by 0.8 and the vertical by 0.4. For example, 0.5 and 0
		// give (-0.4, 0, -1). Its angle from the rest direction is atan(0.4), about 21.8 degrees,
		// which is applied as -21.8.
		Vector3 direC1 = new Vector3 (-_mPupilPosData.m_data[0]*0.8f, -_mPupilPosData.m_data[1]*0.4f, -1.0f);
		direC1.Normalize ();
		Vector3 axis0 = Vector3.Cross (direC0,direC1);
		// Atan2 of the cross product's length and the dot product gives the angle between the two
		// unit vectors in radians, which is then converted to degrees.
		float angle0 = -Mathf.Atan2(axis0.magnitude, Vector3.Dot(direC0, direC1)) / 3.1415926f * 180;
		gameObject.transform.RotateAround (_curRenderer.bounds.center,axis0, angle0);
	}
	void NeedPupilPositionUpdateFlag() {
		
		if (FaceunityWorker.instance == null||FaceunityWorker.instance.m_plugin_inited==0) {
			return;
		}
		switch (_getMutilPeopleFaceIdBehaviour.FaceId) 
		{
			case 0:
				if (_curRenderer == null) {
					_curRenderer = GetComponent<Renderer> ();
				}
				// Clearing the face's update flag consumes it, but Update rotates the eye whether
				// or not the flag was set.
				if (FaceunityWorker.instance.m_need_blendshape_update_0==0) {
					return;
				}
				FaceunityWorker.instance.m_need_blendshape_update_0= 0;
				break;
			case 1:
				if (_curRenderer == null) {
					_curRenderer = GetComponent<Renderer> ();
				}
				if (FaceunityWorker.instance.m_need_blendshape_update_1==0) {
					return;
				}
				FaceunityWorker.instance.m_need_blendshape_update_1= 0;
				break;
			default:
				break;
		}
	}
}
