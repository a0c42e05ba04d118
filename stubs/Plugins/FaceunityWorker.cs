// Stand-in for the FaceUnity plug-in: the face tracker. The host tells it what the camera sees
// (HostSet*); its data arrays are kept and refilled in place, as the scripts hold on to them.
using System;
using UnityEngine;

namespace FaceunityUnity
{
	// The scripts import this namespace; nothing in it is used.
	static class NamespaceMarker { }
}

public enum FaceUnityCoefficient { FCC_EyeBlink_L = 0, FCC_EyeBlink_R = 1, FCC_eyeBrowInnerUp = 17, FCC_eyeBrowOuterUp = 18, FCC_mouth_func_open = 21, FCC_mouthDimpleLeft = 27, FCC_mouthDimpleRight = 28, FCC_mouth_funnel = 38, FCC_mouth_pucker = 39, FCC_noseSneer = 42 }

public class CFaceUnityCoefficientSet
{
	public float[] m_data;

	public CFaceUnityCoefficientSet(int size)
	{
		m_data = new float[size];
	}
}

public class FaceunityWorker : MonoBehaviour
{
	public static FaceunityWorker instance;
	static int runningMode = 1;

	public int m_plugin_inited;
	public int TotalTrackPeople = 1;
	public int m_need_blendshape_update, m_need_blendshape_update_0, m_need_blendshape_update_1;
	public CFaceUnityCoefficientSet[] m_expression = Sets(46), m_pupil_pos = Sets(2), m_rotation = Sets(4), m_translation = Sets(3);
	int faces;

	static CFaceUnityCoefficientSet[] Sets(int size)
	{
		return new[] { new CFaceUnityCoefficientSet(size), new CFaceUnityCoefficientSet(size) };
	}

	void Awake()
	{
		instance = this;
		runningMode = 1;
		m_rotation[0].m_data[3] = m_rotation[1].m_data[3] = 1f;
		m_plugin_inited = 1;
	}

	// Each frame the running tracker marks the faces it sees as updated.
	void Update()
	{
		if (runningMode != 1)
			return;
		m_need_blendshape_update = fu_IsTracking();
		m_need_blendshape_update_0 = m_need_blendshape_update > 0 ? 1 : 0;
		m_need_blendshape_update_1 = m_need_blendshape_update > 1 ? 1 : 0;
	}

	public static int fu_IsTracking()
	{
		return instance == null ? 0 : Math.Min(instance.faces, instance.TotalTrackPeople);
	}

	// 1 runs the tracker, 2 pauses it: while paused what the host sends is not tracked.
	public static void fu_SetRuningMode(int mode)
	{
		runningMode = mode;
	}

	public static void HostSetFaces(int count)
	{
		if (runningMode == 1)
			instance.faces = count;
	}

	public static void HostSetCoefficient(int face, int index, float value)
	{
		if (runningMode == 1)
			instance.m_expression[face].m_data[index] = value;
	}

	public static void HostSetRotation(int face, Quaternion q)
	{
		Set(instance.m_rotation[face], q.x, q.y, q.z, q.w);
	}

	public static void HostSetTranslation(int face, Vector3 t)
	{
		Set(instance.m_translation[face], t.x, t.y, t.z);
	}

	public static void HostSetPupil(int face, float x, float y)
	{
		Set(instance.m_pupil_pos[face], x, y);
	}

	static void Set(CFaceUnityCoefficientSet set, params float[] values)
	{
		if (runningMode == 1)
			values.CopyTo(set.m_data, 0);
	}
}
