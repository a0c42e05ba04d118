// Stands in for the Unity editor: the UI and small behaviour objects of scene "Main", laid out in code.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// Subtitles, screen fitting, UI motion and the performance overlay.
	static void BuildUI()
	{
		GameObject menu = Obj("MainMenu", canvas, typeof(Image), typeof(Animator), typeof(PlayMainUIAnimatorBehaviour));
		PlayMainUIAnimatorBehaviour play = menu.GetComponent<PlayMainUIAnimatorBehaviour>();
		play.Anim = menu.GetComponent<Animator>();
		play.IsMain = true;
		ESFitUGUIScreenAction fit = canvas.GetComponent<ESFitUGUIScreenAction>();
		fit.MatchWidthOrHeight = 1f;
		fit.RectTran = menu.GetComponent<RectTransform>();
		ESSetFitIPadUIAction pad = Add<ESSetFitIPadUIAction>("FitBGImage", canvas);
		pad.gameObject.AddComponent<Image>();
		pad.BMGImageUI = pad.GetComponent<RectTransform>();
		Obj("PerformanceReport", canvas, typeof(Text), typeof(PerformanceReport)).GetComponent<PerformanceReport>().path = "PerformanceReport";
		Obj("VoiceMessage", canvas, typeof(Text), typeof(ShowVoiceMessage));
		VoiceBehavior voice = Add<VoiceBehavior>("VoiceBehavior");
		voice.canvas = Obj("Subtitles", canvas).transform;
		voice.prefab = EngineHost.CreatePrefab("Subtitle");
		voice.prefab.AddComponent<RectTransform>();
		voice.prefab.AddComponent<Text>();
		voice.prefab.AddComponent<DestorySelfBehaviour>();
	}

	// Gyro and touch views, decorations, day/night, debug bundle buttons.
	static void BuildSmall()
	{
		GyroController gyro = Add<GyroController>("GyroCamera");
		gyro.minX = -30f;
		gyro.maxX = 30f;
		gyro.minY = -60f;
		gyro.maxY = 60f;
		GameObject model = Obj("TouchModel", null, typeof(MeshRenderer), typeof(TouchController), typeof(RotateAvatar));
		model.transform.position = new Vector3(0f, 0f, 5f);
		model.GetComponent<TouchController>().IsScale = true;
		Add<TouchControlBehaviour>("TouchCamera").Target = model;
		Add<Orbit>("Orbit").transform.position = new Vector3(3f, 0f, 0f);
		GameObject circuit = Obj("CircuitTextureScroll", null, typeof(ParticleSystem), typeof(MeshRenderer), typeof(CircuitTextureScroll));
		circuit.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive"));
		GetCurrentTimeBehaviour time = Add<GetCurrentTimeBehaviour>("DayNight");
		time.ObjSet.Add(Obj("Day", time.gameObject));
		time.ObjSet.Add(Obj("Night", time.gameObject));
		// Night shows until the clock says day: the behaviour only signals a change from its initial (night) status.
		time.ObjSet[0].SetActive(false);
		GameObject debug = Obj("LoadTexturesAssetbundle", null, typeof(SkinnedMeshRenderer), typeof(Animation), typeof(LoadTexturesAssetbundle));
		debug.GetComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
		LoadTexturesAssetbundle load = debug.GetComponent<LoadTexturesAssetbundle>();
		load.SkinnedMeshRenderer = debug.GetComponent<SkinnedMeshRenderer>();
		load.CurAnimation = debug.GetComponent<Animation>();
		load.CurLegAnimation = Add<Animation>("Leg", debug);
	}
}
