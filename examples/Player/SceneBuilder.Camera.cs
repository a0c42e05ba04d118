// Stands in for the Unity editor: the system, camera and shadow objects of scene "Main", laid out in code.
using NatCamU.Examples;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
	/// <summary>
	/// Root UI object made by BuildSystem. BuildCamera, BuildFace, BuildUI and UIToggle put
	/// children on it, so BuildSystem must run first, as BuildMain does.
	/// </summary>
	static GameObject canvas;

	static void BuildSystem()
	{
		Add<SetFullScreen>("SetFullScreen");
		// CanvasScaler is a UIBehaviour, so Obj gives the canvas a RectTransform, and every child
		// under it gets one too.
		canvas = Obj("Canvas", null, typeof(CanvasScaler), typeof(ESFitUGUIScreenAction));
		Obj("Image", Add<UIMain>("UIMain", canvas).gameObject, typeof(Image));
		// As in the scene the native app's SetCommonPathByNative comes to: the server roots, preset to the local data.
		ESSetResourcePathBehaviour path = Add<ESSetResourcePathBehaviour>("ESSetResourcePath");
		path.IsUpdateLoadServer = true;
		path.ServerResModelPath = "file://" + Application.streamingAssetsPath + "/Android/";
		path.ServerResUIPath = "file://" + Application.streamingAssetsPath + "/ExpressShow/";
		// Two tracked faces, matching the two face avatars BuildFace makes (ids 0 and 1).
		Obj("FaceunityWorker", null, typeof(FaceunityWorker), typeof(SetMaxFacePeopleCountBehaviour), typeof(SetRuningModeBehaviour)).GetComponent<SetMaxFacePeopleCountBehaviour>().TotalTrackPeople = 2;
		Add<PauseBehaviour>("Pause");
		Add<LoadAssetBundle>("LoadAssetBundle");
		Add<LoadEffectBehaviour>("LoadEffect");
		Obj("FilterCoroutine", null);
		Add<BrivenexCoroutine>("BrivenexCoroutine");
		Add<FPSBehaviour>("FPS");
	}

	// The device camera (NatCam's MiniCam), capture, switching, flash and the preview window.
	static void BuildCamera()
	{
		GameObject cam = Obj("CameraController", null, typeof(Camera), typeof(AudioListener), typeof(Bloom), typeof(CameraController), typeof(OnFrameEndHandler), typeof(MiniCam), typeof(ESPreviewWindowAdjustPosAction));
		// The MainCamera tag is what Camera.main looks up.
		cam.tag = "MainCamera";
		CameraController cc = cam.GetComponent<CameraController>();
		Add<StatusBarTest>("StatusBar").AudioListener = cam.GetComponent<AudioListener>();
		GameObject view = Obj("CameraView", null, typeof(MeshRenderer), typeof(ESFitBGPicScreenAction));
		view.tag = "CameraView";
		view.GetComponent<ESFitBGPicScreenAction>().BGPicObj = view;
		GameObject window = Obj("PreviewWindowView", null, typeof(MeshRenderer));
		// Set by reflection, public or not; an unknown field name makes GetField return null, and
		// this line throws.
		SetField(cam.GetComponent<ESPreviewWindowAdjustPosAction>(), "tranformObj", window.transform);
		GameObject fu = Obj("FaceUnityCamera", null, typeof(Camera), typeof(SetCameraActiveBehaviour));
		fu.tag = "FaceUnityCamera";
		ESSetSwitchCameraAction sw = Add<ESSetSwitchCameraAction>("SwitchCamera");
		sw.CameraIconSet.Add(Obj("FrontCameraIcon", canvas, typeof(Image)));
		sw.CameraIconSet.Add(Obj("RearCameraIcon", canvas, typeof(Image)));
		// The rear icon (index 1) starts hidden, so the front icon shows.
		sw.CameraIconSet[1].SetActive(false);
		UIToggle("FlashToggle", cc.CameraAutoFlashButton);
		UIToggle("TorchToggle", cc.CameraManualFlashButton);
		ESSetPreviewWindowBehaviour pw = Add<ESSetPreviewWindowBehaviour>("ESSetPreviewWindow");
		pw.PreviewWindowObj = window;
		pw.CanOnPermissionFlag = true;
		pw.ImageCheckSet = new[] { Obj("NoFaceIcon", canvas, typeof(Image)), Obj("FaceIcon", canvas, typeof(Image)) };
		pw.NoPermissionObj = Obj("NoPermission", canvas, typeof(Text));
		pw.NoPermissionObj.SetActive(false);
		// Starts on through UIToggle, so building does not call SetPreviewWindowObj.
		UIToggle("PreviewWindowToggle", on => pw.SetPreviewWindowObj(on, true), true);
		ESSettingInfoAction si = Add<ESSettingInfoAction>("ESSettingInfo");
		si.SettingInfoPathName = "SettingInfo.txt";
		si.Bloom = cam.GetComponent<Bloom>();
		si.CameraController = cc;
	}

	static void UIToggle(string name, UnityEngine.Events.UnityAction<bool> call, bool on = false)
	{
		Toggle toggle = Add<Toggle>(name, canvas);
		// Setting isOn before AddListener keeps the initial value from firing call.
		toggle.isOn = on;
		toggle.onValueChanged.AddListener(call);
	}

	// The avatar's shadow (Resources/Prefab/model_shadow_01), on once the setting is "1".
	static void BuildShadow()
	{
		// Finds the female model root "Avatar" in pending, so BuildAvatarAndMusic must run first;
		// the male root is named "AvatarMale" and was already removed from pending.
		Add<ESSetShadowObjAction>("AvatarShadow").ParentObj = pending.Find(g => g.name == "Avatar");
	}

	static void RegisterShadowPrefab()
	{
		GameObject shadow = EngineHost.CreatePrefab("model_shadow_01");
		shadow.AddComponent<MeshRenderer>();
		shadow.AddComponent<ESUpdateShadowPosAction>();
	}
}
