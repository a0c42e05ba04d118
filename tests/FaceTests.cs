/*
 * Feeds made-up tracking data through "face" commands and checks the avatars that follow each
 * face, the expression events raised for effects, and detectors fed directly by InsertData. A
 * command holds a face count, then rotation, translation, pupil and numbered blend-shape values,
 * optionally prefixed by a face index. Avatar(id) finds FaceAvatar0 or FaceAvatar1 under
 * FaceAvatars. Other tests cover rear-camera mirroring, the no-face hint and the tracker holding
 * one face once its setup behaviours are disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FaceTests : PlayerTest
{
	Transform Avatar(int id)
	{
		return GameObject.Find("FaceAvatars").transform.Find("FaceAvatar" + id);
	}

	static void Near(Quaternion expected, Quaternion actual)
	{
		// An absolute dot product near 1 treats q and -q as equal, since both give the same
		// orientation.
		Assert.True(Mathf.Abs(expected.x * actual.x + expected.y * actual.y + expected.z * actual.z + expected.w * actual.w) > 0.9999f, expected + " != " + actual);
	}

	[Fact]
	public void AvatarFollowsTheFaceAndPopsIn()
	{
		Transform avatar = Avatar(0);
		// The expected field of view is 2·atan(960/3240) in degrees, about 33.0.
		Assert.Equal(2f * Mathf.Atan(960f / 3240f) * Mathf.Rad2Deg, Find<Camera>("FaceUnityCamera").fieldOfView, 3);
		// (0, 0.3826834, 0, 0.9238795) is a 45° turn about y, holding sin and cos of 22.5°; just
		// after it the avatar is active but still below 0.9 scale, and after 1 s it has reached
		// the pose and full scale.
		Run("face 1 rotation=0,0.3826834,0,0.9238795 translation=0.1,0.2,5", "face 1");
		Assert.True(avatar.gameObject.activeSelf);
		Assert.False(Avatar(1).gameObject.activeSelf);
		Assert.InRange(avatar.localScale.x, 0f, 0.9f);
		Run("wait 1");
		Near(new Vector3(0.1f, 0.2f, 5f), avatar.position);
		Near(Quaternion.Euler(0f, 45f, 0f), avatar.rotation);
		Near(Vector3.one, avatar.localScale);
		// Losing the face and finding it again resets the scale to zero, so the pop-in starts
		// over.
		Run("face 0", "face 1");
		Near(Vector3.zero, avatar.localScale);
		Run("wait 1");
		Near(Vector3.one, avatar.localScale);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void SecondHeadTurnsWithItsFaceMirroredOnTheRearCamera(bool rear)
	{
		Transform head = Avatar(1).Find("Head1");
		if (rear)
		{
			Run("SwitchCamera SwitchCameraAction");
		}
		// With two faces, the "1:" prefix targets the second face; on the rear camera its 45° yaw
		// comes out mirrored as -45°.
		Run("face 2", "wait 0.2", "face 2 1:rotation=0,0.3826834,0,0.9238795", "wait 0.2");
		Near(Quaternion.Euler(0f, rear ? -45f : 45f, 0f), head.rotation);
	}

	[Fact]
	public void BlendShapesEyesAndPupilFollowTheFace()
	{
		Transform head = Avatar(0).Find("Head0");
		SkinnedMeshRenderer face = head.Find("Face0").GetComponent<SkinnedMeshRenderer>();
		// Shape 21 at 0.9 becomes weight 90, a factor of 100, while shape 0 at 0.7 stays 0; the
		// eye direction and pupil values expected below are those for pupil (0.5, 0.2).
		Run("face 1 0=0.7 16=0.5 21=0.9 pupil=0.5,0.2", "wait 0.2");
		Assert.Equal(90f, face.GetBlendShapeWeight(21), 3);
		Assert.Equal(0f, face.GetBlendShapeWeight(0));
		Near(new Vector3(0.4f, 0.08f, -1f).normalized, head.Find("EyeL0").rotation * -Vector3.forward);
		Assert.Equal(354f, head.Find("Pupil0").localEulerAngles.y, 2);
		Near(Vector3.one * 0.96f, head.Find("Pupil0/PupilMesh0").localScale);
		// Rear camera: shapes are mirrored (20 <-> 22) and the filtered 20 is left alone.
		Run("SwitchCamera SwitchCameraAction", "face 1 20=0.4 22=0.8", "wait 0.2");
		// Shape 21 keeps its earlier 90 because this frame sends no value for it.
		Assert.Equal(40f, face.GetBlendShapeWeight(22), 3);
		Assert.Equal(0f, face.GetBlendShapeWeight(20));
		Assert.Equal(90f, face.GetBlendShapeWeight(21), 3);
	}

	[Fact]
	public void ExpressionEventsStartAndEnd()
	{
		List<string> log = new List<string>();
		// The effect is loaded with a face present so its avatar and controllers exist before
		// handlers are attached.
		Run("LoadEffect StartEffectThread effect/conan_mac", "face 1", "wait 0.3");
		BasicExpressionEventController basic = Avatar(0).GetComponent<BasicExpressionEventController>();
		basic.OnOpenMouthStatused += (s, e) => log.Add("basic open");
		basic.OnCloseMouthStatused += (s, e) => log.Add("basic close");
		MACExpressionEventController mac = GameObject.Find("CoNanAvatar").GetComponent<MACExpressionEventController>();
		mac.OnOpenMouthStarted += (s, e) => log.Add("mac open");
		mac.OnOpenMouthEnded += (s, e) => log.Add("mac close");
		mac.OnSneerStartStatused += (s, e) => log.Add("mac sneer");
		// Raising 21 and 42 and then dropping both gives the order basic open, effect open, sneer,
		// then basic and effect close.
		Run("face 1 21=0.9 42=0.9", "wait 0.2", "face 1 21=0 42=0", "wait 0.2");
		Assert.Equal(new[] { "basic open", "mac open", "mac sneer", "basic close", "mac close" }, log);
		log.Clear();
		Run("LoadEffect StartEffectThread effect/kidd_mac", "wait 0.3");
		KiddEventController kidd = GameObject.Find("KiddAvatar").GetComponent<KiddEventController>();
		kidd.OnSneerStartStatused += (s, e) => log.Add("kidd sneer");
		kidd.OnBlinkStartStatused += (s, e) => log.Add("kidd blink");
		kidd.OnLipsPuckerAndFaceLeftOrRightStartStatused += (s, e) => log.Add("kidd pucker turned");
		// For kidd_mac, 0, 1 and 42 together give sneer and blink; 38 and 39 alone give nothing
		// until the head is also turned, about 45° here, and held for 1 s.
		Run("face 1 0=0.9 1=0.9 42=0.9", "wait 0.2", "face 1 38=0.9 39=0.9", "wait 0.2");
		Assert.Equal(new[] { "kidd sneer", "kidd blink" }, log);
		Run("face 1 38=0.9 39=0.9 rotation=0,0.38,0,0.92", "wait 1");
		Assert.Equal("kidd pucker turned", log[2]);
	}

	[Fact]
	public void DetectorsFireOnceAcrossTheirLimits()
	{
		string log = "";
		GameObject go = new GameObject("detectors");
		BrowsEventController brows = go.AddComponent<BrowsEventController>();
		// Four samples give three events, so (0.9, 0.9) after (0.9, 0.3) stays on the open side
		// and fires nothing.
		brows.TriggerEvent += (s, e) => log += e.Action + " ";
		brows.InsertData(0.9f, 0.05f);
		brows.InsertData(0.9f, 0.3f);
		brows.InsertData(0.9f, 0.9f);
		brows.InsertData(0.3f, 0.05f);
		Assert.Equal("Close Open Close ", log);
		log = "";
		LipsPuckerAllEventController lips = go.AddComponent<LipsPuckerAllEventController>();
		lips.TriggerEvent += (s, e) => log += e.Action + " ";
		lips.InsertData(0.05f, 0.3f);
		lips.InsertData(0.6f, 0.05f);
		lips.InsertData(0.3f, 0.05f);
		Assert.Equal("Close Open Close ", log);
		log = "";
		FaceDownEventController down = go.AddComponent<FaceDownEventController>();
		down.TriggerEvent += (s, e) => log += e.Action + " ";
		// Six samples rising to 0.3 and falling back give only three events, one for each
		// crossing.
		foreach (float v in new[] { 0.03f, 0.1f, 0.25f, 0.3f, 0.1f, 0.03f })
		{
			down.InsertData(v);
		}
		Assert.Equal("Close Open Close ", log);
	}

	[Fact]
	public void TrackerSetupAvatarsPerFaceAndNoFaceHint()
	{
		// After 1 s without a face the hint shows; three faces are reported but tracking stays at
		// two, so both avatars show.
		GameObject hint = GameObject.Find("BootMark").transform.Find("NoFaceHint").gameObject;
		Run("wait 1");
		Assert.True(hint.activeSelf);
		Run("face 3", "wait 0.2");
		Assert.Equal(2, FaceunityWorker.fu_IsTracking());
		Assert.False(hint.activeSelf);
		Assert.True(Avatar(0).gameObject.activeSelf && Avatar(1).gameObject.activeSelf);
		Run("face 1", "wait 0.2");
		Assert.True(Avatar(0).gameObject.activeSelf);
		Assert.False(Avatar(1).gameObject.activeSelf);
		Run("face 0", "wait 0.2");
		Assert.False(Avatar(0).gameObject.activeSelf || Avatar(1).gameObject.activeSelf);
		Assert.True(hint.activeSelf);
	}

	[Fact]
	public void DisabledSetupPausesTheTrackerAndTracksOneFace()
	{
		// With both setup behaviours disabled after two faces, the tracker keeps one face even
		// after face 0, so only Avatar 0 stays shown.
		Run("face 2", "wait 0.2");
		Find<SetRuningModeBehaviour>("FaceunityWorker").enabled = false;
		Find<SetMaxFacePeopleCountBehaviour>("FaceunityWorker").enabled = false;
		Run("face 0", "wait 0.2");
		Assert.Equal(1, FaceunityWorker.fu_IsTracking());
		Assert.True(Avatar(0).gameObject.activeSelf);
		Assert.False(Avatar(1).gameObject.activeSelf);
	}
}
