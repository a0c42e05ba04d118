// Stands in for the Unity editor: the face-tracking objects of scene "Main" (the no-face hint, the face avatars), laid out in code.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The no-face hint and the face-driven avatars (one per tracked face).
	static void BuildFace()
	{
		Add<ESBootBehaviour>("ESBoot");
		BootMarkBehaviour mark = Add<BootMarkBehaviour>("BootMark", canvas);
		mark.CheckObj = Obj("NoFaceHint", mark.gameObject);
		// The hint starts hidden under BootMark, which holds it as CheckObj.
		mark.CheckObj.SetActive(false);
		Obj("BootRotateImage", mark.CheckObj, typeof(Image), typeof(ESBootRotateImageBehaviour));
		Obj("BootScaleImage", mark.CheckObj, typeof(Image), typeof(ESBootScaleImageBehaviour));
		ESBootUpdateImageBehaviour image = Obj("BootUpdateImage", mark.CheckObj, typeof(Image), typeof(ESBootUpdateImageBehaviour)).GetComponent<ESBootUpdateImageBehaviour>();
		image.Sprite = image.GetComponent<Image>();
		ESUpdateTextColorBehaviour text = Obj("BootText", mark.CheckObj, typeof(Text), typeof(ESUpdateTextColorBehaviour)).GetComponent<ESUpdateTextColorBehaviour>();
		text.CurText = text.GetComponent<Text>();
		text.CurText.text = "请将脸部对准屏幕";
		Add<ESAddExtraDymicBoneCollider>("DynamicBones");
		SetActiveFaceUnityObjBehaviour faces = Add<SetActiveFaceUnityObjBehaviour>("FaceAvatars");
		faces.Obj_01 = FaceAvatar(faces.gameObject, 0, typeof(BundleAvatarUpdateScaleBehaviour), typeof(BasicExpressionEventController));
		// Face 0's avatar is active but scaled to zero, so it shows nothing until its scale
		// changes.
		faces.Obj_01.transform.localScale = Vector3.zero;
		faces.Obj_02 = FaceAvatar(faces.gameObject, 1, typeof(SetFaceUnityFOVBehaviour));
		// Find("Head1") reaches the head that FaceAvatar names with id 1, a direct child of the
		// avatar.
		faces.Obj_02.transform.Find("Head1").gameObject.AddComponent<ESAvatarRotateByVerticalScreenBehaviour>();
	}

	// A head: blend-shaped face, eyes following the pupils, a pupil, hair colliding with the head.
	static GameObject FaceAvatar(GameObject parent, int id, params Type[] follow)
	{
		// The avatar follows face id, and the extra component types are added to its root.
		GameObject avatar = Obj("FaceAvatar" + id, parent, typeof(GetMutilPeopleFaceIdBehaviour));
		avatar.GetComponent<GetMutilPeopleFaceIdBehaviour>().FaceId = id;
		foreach (Type t in follow)
		{
			avatar.AddComponent(t);
		}
		GameObject head = Obj("Head" + id, avatar);
		SetBlendShapeWeightFilterBehaviour face = Obj("Face" + id, head, typeof(SkinnedMeshRenderer), typeof(SetBlendShapeWeightFilterBehaviour)).GetComponent<SetBlendShapeWeightFilterBehaviour>();
		face.GetComponent<SkinnedMeshRenderer>().sharedMesh = FaceMesh();
		// The filter gets blend-shape indices 0, 1 and 20, all inside the 46 that FaceMesh makes.
		face.FilterBlendShapeWeightSet.AddRange(new[] { 0, 1, 20 });
		Obj("EyeL" + id, head, typeof(MeshRenderer), typeof(SetEyesController)).transform.localPosition = new Vector3(-0.3f, 0.2f, 0);
		Obj("EyeR" + id, head, typeof(MeshRenderer), typeof(SetEyesController)).transform.localPosition = new Vector3(0.3f, 0.2f, 0);
		Obj("PupilMesh" + id, Obj("Pupil" + id, head, typeof(PupilController)), typeof(MeshRenderer));
		// The collider name is this avatar's own head object, "Head" plus id.
		Obj("Hair" + id, head, typeof(ESAddDymicBoneCollider)).GetComponent<ESAddDymicBoneCollider>().ColliderNames.Add("Head" + id);
		return avatar;
	}

	// FaceUnity's 46 expression coefficients, one blend shape each.
	static Mesh FaceMesh()
	{
		Mesh mesh = new Mesh { name = "face" };
		for (int i = 0; i < 46; i++)
		{
			// One frame per shape at weight 100 with null deltas, so indices 0 to 45 exist but no
			// vertex moves.
			mesh.AddBlendShapeFrame("shape" + i, 100f, null, null, null);
		}
		return mesh;
	}
}
