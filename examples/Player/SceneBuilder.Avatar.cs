// Stands in for the Unity editor: the avatar editor and music objects of scene "Main" and their prefabs, laid out in code.
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The avatar editor and music mode of "Main" (two models, their menus, the music menu) and the prefabs
// their menus instantiate and the stand-in bundles in StreamingAssets/Android name.
public static partial class Scenes
{
	/// <summary>
	/// Shader names passed to Shader.Find through Mat: the toon shader for skin, cap and clothes,
	/// and the HSV gradation shader for hair.
	/// </summary>
	const string Toon = "CustomLightingToon", Hsv = "Custom/ColorGradation_HSV";
	/// <summary>
	/// Row prefabs made once by RegisterAvatarPrefabs and handed to both models' menus and the
	/// music menu, so RegisterAvatarPrefabs must run before BuildAvatarAndMusic.
	/// </summary>
	static GameObject item1Row, item2Row, partRow, colorRow, arrowRow, musicRow;
	/// <summary>
	/// One override controller is shared by every Animator built here (body slots, default clothes,
	/// the dress), so all of them run the same four states.
	/// </summary>
	static AnimatorOverrideController avatarAnimator;

	internal static void RegisterAvatarPrefabs()
	{
		avatarAnimator = new AnimatorOverrideController();
		// Each of the four states gets a 2-second clip named after it.
		foreach (string state in new[] { "idle", "random", "dance", "dance2" })
		{
			avatarAnimator[state] = Clip(state, 2f);
		}
		// The state machine: a new dance goes into the slot not playing and "change" flips to it; a random idle ends in idle.
		avatarAnimator.AddTransition("dance", "dance2", "change", true);
		avatarAnimator.AddTransition("dance2", "dance", "change", false);
		avatarAnimator.AddTransition("random", "idle");
		// Top-level menu row, 160 by 160: a 140 by 140 icon, a hidden full-size highlight, and a
		// 30 by 30 "New" mark at (60, 60). The mark's right edge sits at 75, inside the row's
		// half-width of 80.
		item1Row = Row("AvatarMenuItem1", 160, 160);
		item1Row.AddComponent<Toggle>();
		MenuItem1Event e1 = item1Row.AddComponent<MenuItem1Event>();
		e1.image = UI<Image>("Icon", item1Row.transform, 0, 0, 140, 140);
		e1.highlight = Hide(UI<Image>("Highlight", item1Row.transform, 0, 0, 160, 160).gameObject);
		e1.check = UI("New", item1Row.transform, 60, 60, 30, 30);
		// A persistent listener is stored with the prefab, so each instantiated row's Toggle calls
		// its own copy of MenuItem1Event.
		UnityEventTools.AddVoidPersistentListener(item1Row.GetComponent<Toggle>().onValueChanged, e1.AvatarMenuEvent);
		// Second-level, part and colour rows differ only in size and in which MenuItem2Event
		// handler their button calls.
		item2Row = Row2("AvatarMenuItem2", 200, 100, e => e.AvatarMenuEvent);
		partRow = Row2("AvatarMenuPart", 150, 150, e => e.PartMenuEvent);
		colorRow = Row2("AvatarMenuColor", 150, 150, e => e.ColorMenuEvent);
		arrowRow = Row("AvatarMenuArrow", 40, 40);
		arrowRow.AddComponent<Image>();
		// Music row, 800 by 100: icon at the left (x -350), name in a 500-wide centre, and play
		// time at the right (x 330).
		musicRow = Row("MusicMenuItem", 800, 100);
		MenuItem3Event e3 = musicRow.AddComponent<MenuItem3Event>();
		e3.image = UI<Image>("Icon", musicRow.transform, -350, 0, 80, 80);
		e3.text = UI<Text>("Name", musicRow.transform, 0, 0, 500, 80);
		e3.time = UI<Text>("Time", musicRow.transform, 330, 0, 120, 80);
		UnityEventTools.AddVoidPersistentListener(musicRow.AddComponent<Button>().onClick, e3.MusicMenuEvent);
		// Part prefabs: each puts a renderer with one material under a child named for its slot
		// ("Hair", "Cap", "Glasses", "Clothes").
		Part<SkinnedMeshRenderer>("Hair", EngineHost.CreatePrefab("hair_short").transform, Mat("hair", Hsv));
		Part<SkinnedMeshRenderer>("Hair", EngineHost.CreatePrefab("hair_long").transform, Mat("hair", Hsv));
		Part<MeshRenderer>("Cap", EngineHost.CreatePrefab("cap").transform, Mat("cap", Toon));
		Part<MeshRenderer>("Glasses", EngineHost.CreatePrefab("glasses").transform, Mat("glasses", "Standard"));
		GameObject dress = EngineHost.CreatePrefab("clothes_dress");
		// The dress carries its own Animator on the shared controller, like the default clothes
		// slot in Model.
		dress.AddComponent<Animator>().runtimeAnimatorController = avatarAnimator;
		Part<SkinnedMeshRenderer>("Clothes", dress.transform, Mat("clothes", Toon));
		// body_b gets the same animator, body renderer and bone chain as a model's default body.
		Skeleton(EngineHost.CreatePrefab("body_b").transform, Mat("skin", Toon));
	}

	/// <summary>
	/// Order matters here. The background is made first because each model's CustomizeBG is wired
	/// to it. The camera tilt needs BuildCamera to have run, and BuildMain calls it before this.
	/// </summary>
	internal static void BuildAvatarAndMusic()
	{
		ESSetBGPictureAction bg = Add<ESSetBGPictureAction>("BGPicture");
		bg.BMGRender = Part<MeshRenderer>("Quad", bg.transform, Mat("bg", "Unlit/Texture"));
		bg.transform.position = new Vector3(0, 0, 6);
		// FaceUnityCamera is a scene root still in pending; if BuildCamera had not added it, Find
		// would return null and this line would throw.
		pending.Find(g => g.name == "FaceUnityCamera").transform.eulerAngles = new Vector3(8, 0, 0);
		// Track(name, y, z, pitch): for example "hair" moves to (0, 0.45, 2) pitched 5 degrees.
		// Every track eases with easeInOutExpo over 1 second, and only "full" and "dance" set
		// action.
		Add<CameraPathController>("CameraPath").cameraTracks = new[] { Track("hair", 0.45f, 2f, 5), Track("full", -0.1f, -0.8f, 0, true), Track("upper", 0.2f, 1.5f, 0), Track("body", 0f, 0.8f, 0), Track("face", 0.35f, 2.2f, 0), Track("dance", 0f, 0.2f, 5, true) };
		BuildMusic();
		AvatarMenuController female = Model("Avatar", "AvatarMenu", "AvatarData.txt", bg);
		AvatarMenuController male = Model("AvatarMale", "AvatarMaleMenu", "AvatarDataMale.txt", bg);
		// Once taken out of pending, the male root is never switched on by Activate and starts
		// inactive, while the female root starts active. Both stay listed in the selector below.
		pending.Remove(male.transform.parent.gameObject);
		SelectESModelTypeBehaviour select = Add<SelectESModelTypeBehaviour>("SelectModel");
		// Two parallel lists with the female model first: ModelObjSet holds the model roots,
		// ModelByDivaMenuObj their menu objects.
		select.ModelObjSet = new List<GameObject> { female.transform.parent.gameObject, male.transform.parent.gameObject };
		select.ModelByDivaMenuObj = new List<GameObject> { female.gameObject, male.gameObject };
	}

	/// <summary>
	/// Builds one selectable model: a root with AvatarMaker, a bone chain carrying face, eyes,
	/// hair, a hidden headwear slot and clothes, and the menu tree AvatarMenuController is wired
	/// to. It returns that controller, whose parent is the root.
	/// </summary>
	static AvatarMenuController Model(string name, string menuName, string save, ESSetBGPictureAction bg)
	{
		GameObject root = Obj(name, null, typeof(AvatarMaker), typeof(AnimationController), typeof(GetMutilPeopleFaceIdBehaviour), typeof(SwitchController));
		root.transform.position = new Vector3(0, -1.3f, 3);
		AvatarMaker maker = root.GetComponent<AvatarMaker>();
		maker.animationController = root.GetComponent<AnimationController>();
		maker.animationController.randomAnimes = new List<AnimationClip> { Clip("wave", 1.5f) };
		Transform body = Node("body_default", root.transform, 0, 0, 0);
		Material skinMat = Mat("skin", Toon);
		// Transform.Find with a plain name looks only at direct children, so the head must stay a
		// direct child of the pelvis that Skeleton returns.
		Transform head = Skeleton(body, skinMat).Find("Bip001 Head");
		Transform face = Node("face_default", head, 0, 0.1f, 0);
		SkinnedMeshRenderer skin = Part<SkinnedMeshRenderer>("Head", face, skinMat);
		// The face mesh carries 46 blend shapes, and SetBlendShapeWeightFilterBehaviour sits on
		// the same renderer.
		skin.sharedMesh = FaceMesh();
		skin.gameObject.AddComponent<SetBlendShapeWeightFilterBehaviour>();
		Material eye = Mat("eye", "Standard");
		Part<MeshRenderer>("pupil_L", Node("eye_L", face, -0.03f, 0.02f, 0.08f), eye).gameObject.AddComponent<PupilController>();
		Part<MeshRenderer>("pupil_R", Node("eye_R", face, 0.03f, 0.02f, 0.08f), eye).gameObject.AddComponent<PupilController>();
		Part<MeshRenderer>("mouth", face, skinMat).transform.localPosition = new Vector3(0, -0.04f, 0.08f);
		Transform hair = Node("hair_default", head, 0, 0.1f, 0);
		Part<SkinnedMeshRenderer>("Hair", hair, Mat("hair", Hsv));
		Transform headwear = Node("headwear", head, 0, 0.2f, 0);
		headwear.gameObject.SetActive(false);
		// Clothes hang from the pelvis (the head's parent), not from the head, and animate on the
		// shared controller.
		Transform clothes = Node("clothes_default", head.parent, 0, 0, 0);
		clothes.gameObject.AddComponent<Animator>().runtimeAnimatorController = avatarAnimator;
		Part<SkinnedMeshRenderer>("Clothes", clothes, Mat("clothes", Toon));
		// Five equip slots in this order: face, hair, headwear, clothes, body. AvatarMaker
		// receives them by index, so reordering changes which object each index names.
		maker.equips = new[] { face.gameObject, hair.gameObject, headwear.gameObject, clothes.gameObject, body.gameObject };
		AvatarMenuController c = UI<AvatarMenuController>(menuName, root.transform);
		maker.avatarMenuController = c;
		Transform t = c.transform;
		c.savePath = save;
		c.menuItem1 = item1Row;
		c.menuItem2 = item2Row;
		c.menuItem3 = partRow;
		c.menuItem4 = colorRow;
		c.arrowPrefab = arrowRow;
		// The main menu is a 160 by 1200 column at x -460. List1 sits at its top edge (y 600) with
		// zero height.
		c.menu = UI("Menu", t, -460, 0, 160, 1200);
		c.parent1 = UI("List1", c.menu.transform, 0, 600, 160, 0).transform;
		c.showButton = UI("ShowButton", t, -600, 0, 120, 120);
		c.clearButton = UI<Toggle>("ClearButton", t);
		c.cancelButton = UI<Toggle>("CancelButton", t);
		c.randomButton = UI<Toggle>("RandomButton", t);
		// Menu2 and the boards below start hidden, and List2 is nested inside Scroll2.
		c.menu2 = Hide(UI("Menu2", t, -280, 0, 200, 1200));
		c.parent2 = UI("List2", UI("Scroll2", c.menu2.transform, 0, -100, 200, 1000).transform, 0, 0, 200, 0).transform;
		c.firstLine = Hide(UI("FirstLine", c.menu2.transform, 0, 500, 200, 100));
		c.adjustBoard = Hide(UI("AdjustBoard", t, 340, -560, 400, 700));
		c.adjustButton = UI<Toggle>("AdjustTab", c.adjustBoard.transform);
		c.colorButton = UI<Toggle>("ColorTab", c.adjustBoard.transform);
		c.adjustMenu = UI("AdjustMenu", c.adjustBoard.transform);
		c.colorMenu = Hide(UI("ColorMenu", c.adjustBoard.transform));
		c.partMenu = UI("PartMenu", c.adjustMenu.transform);
		c.parent3 = UI("PartList", c.partMenu.transform, 0, 0, 300, 0).transform;
		c.sliderMenu = Hide(UI("SliderMenu", c.adjustMenu.transform));
		c.returnButton = UI("ReturnButton", c.sliderMenu.transform);
		c.parent4 = UI("ColorList", c.colorMenu.transform, 0, 0, 300, 0).transform;
		Transform s = c.sliderMenu.transform, k = c.colorMenu.transform;
		c.sliderButtonToggle = new Toggle[3];
		c.sliderButton = new GameObject[5];
		c.slider = new[] { UI<Slider>("Slider0", s), UI<Slider>("Slider1", s), UI<Slider>("Slider2", k) };
		c.updownButton = new Toggle[6];
		c.sliderWord = new Image[5];
		// Six passes fill four arrays of different lengths. UpDown 0-3 go to the slider menu and
		// 4-5 to the colour menu. Area toggles exist for 0-2. Word 0-3 go to the slider menu and
		// Word4 to the colour menu. On0-2 sit under their Area toggle and On3-4 under the colour
		// menu. For i = 5 only UpDown5 is made.
		for (int i = 0; i < 6; i++)
		{
			c.updownButton[i] = UI<Toggle>("UpDown" + i, i < 4 ? s : k);
			if (i < 3)
			{
				c.sliderButtonToggle[i] = UI<Toggle>("Area" + i, s);
			}
			if (i < 5)
			{
				c.sliderWord[i] = UI<Image>("Word" + i, i < 4 ? s : k);
				// This reads sliderButtonToggle[i] filled earlier in the same pass, so the Area
				// toggle must be created before its On child.
				c.sliderButton[i] = UI("On" + i, i < 3 ? c.sliderButtonToggle[i].transform : k);
			}
		}
		// Runtime listeners capturing c: the first two sliders report their index to Sliding, and
		// the third goes to SlidingColor.
		c.slider[0].onValueChanged.AddListener(v => c.Sliding(0));
		c.slider[1].onValueChanged.AddListener(v => c.Sliding(1));
		c.slider[2].onValueChanged.AddListener(v => c.SlidingColor());
		c.sliderPicture = new Sprite[20];
		// All 20 entries hold one and the same 1 by 1 sprite.
		System.Array.Fill(c.sliderPicture, Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)));
		// The background picker lives under the menu object with its BGMenu hidden, and it links
		// both this menu controller and the shared background.
		CustomizeBG custom = UI<CustomizeBG>("CustomBG", t);
		custom.menu = Hide(UI("BGMenu", custom.transform));
		custom.UploadImageBMG = UI<Image>("BGImage", custom.menu.transform);
		custom.AvatarMenuController = c;
		custom.ESSetBGPictureAction = bg;
		root.GetComponent<SwitchController>().ObjSet = new List<GameObject> { c.menu, c.adjustBoard };
		return c;
	}

	/// <summary>
	/// Builds the music menu, its settings and a three-line lyric board; BuildAvatarAndMusic calls
	/// it before making the models.
	/// </summary>
	static void BuildMusic()
	{
		MusicController music = Add<MusicController>("Music");
		music.audioSource = music.GetComponent<AudioSource>();
		MusicMenuController m = Add<MusicMenuController>("MusicMenu");
		Transform t = m.transform;
		m.musicItem = musicRow;
		m.musicUI = UI("MusicUI", t);
		m.title = UI<Text>("Title", m.musicUI.transform);
		m.originButton = UI("OriginButton", m.musicUI.transform);
		m.instButton = Hide(UI("InstButton", m.musicUI.transform));
		m.musicMenu = UI("MusicList", t);
		// The Songs list is 800 wide with zero height at y 500. The chosen and decided markers are
		// its children, each with a Text child.
		m.parent = UI("Songs", m.musicMenu.transform, 0, 500, 800, 0).transform;
		m.chooseItem = UI("Chosen", m.parent).transform;
		UI<Text>("Text", m.chooseItem);
		m.decideItem = UI("Decided", m.parent).transform;
		UI<Text>("Text", m.decideItem);
		m.settingMenu = UI("Settings", t);
		m.vloumeSlider = UI<Slider>("Volume", m.settingMenu.transform);
		// The volume starts at 1 and is set before the listener is added, so building does not
		// call SlidingVolume.
		m.vloumeSlider.value = 1;
		m.vloumeSlider.onValueChanged.AddListener(v => m.SlidingVolume());
		m.muteImage = UI("MuteIcon", m.settingMenu.transform);
		m.soundImage = UI("SoundIcon", m.settingMenu.transform);
		music.board = (RectTransform)UI("LyricBoard", t, 0, -600, 800, 180).transform;
		music.lyricTrans = new RectTransform[3];
		// Three 60-high lyric lines at y 60, 0 and -60 tile the 180-high board; for example i = 2
		// gives 60 - 120 = -60.
		for (int i = 0; i < 3; i++)
		{
			music.lyricTrans[i] = UI<Text>("Lyric" + i, music.board, 0, 60 - 60 * i, 800, 60).rectTransform;
		}
	}

	// A body slot: animator, renderer "Body" and the bones the parts and the shadow follow; gives the pelvis.
	static Transform Skeleton(Transform body, Material skin)
	{
		body.gameObject.AddComponent<Animator>().runtimeAnimatorController = avatarAnimator;
		Part<SkinnedMeshRenderer>("Body", body, skin);
		// The pelvis sits 1 above the body origin. The feet are 0.9 below it (y 0.1 overall) and
		// the head 0.6 above it (y 1.6).
		Transform pelvis = Node("Bip001 Pelvis", body, 0, 1, 0);
		Node("Bip001 L Foot", pelvis, -0.1f, -0.9f, 0);
		Node("Bip001 R Foot", pelvis, 0.1f, -0.9f, 0);
		Node("Bip001 Head", pelvis, 0, 0.6f, 0).gameObject.AddComponent<ESAvatarRotateByVerticalScreenBehaviour>();
		return pelvis;
	}

	/// <summary>
	/// Makes a prefab root sized as a UI rect; callers add its components.
	/// </summary>
	static GameObject Row(string name, float w, float h)
	{
		GameObject row = EngineHost.CreatePrefab(name);
		row.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
		return row;
	}

	// A row of the lower menu levels; its button calls the level's handler.
	static GameObject Row2(string name, float w, float h, System.Func<MenuItem2Event, UnityAction> handler)
	{
		GameObject row = Row(name, w, h);
		MenuItem2Event e = row.AddComponent<MenuItem2Event>();
		// handler(e) turns the level's method into a delegate on this row's own MenuItem2Event,
		// which is stored as a persistent listener.
		UnityEventTools.AddVoidPersistentListener(row.AddComponent<Button>().onClick, handler(e));
		// The icon fills the left half, less 10 units top and bottom: for 200 by 100 it is centred
		// at x -50, 100 wide and 80 high.
		e.image = UI<Image>("Icon", row.transform, -w / 4, 0, w / 2, h - 20);
		// A hidden 30 by 30 check mark near the top-right corner, at (80, 30) for a 200 by 100
		// row.
		e.check = Hide(UI("Check", row.transform, w / 2 - 20, h / 2 - 20, 30, 30));
		return row;
	}

	/// <summary>
	/// Makes a RectTransform child. SetParent with false keeps the given values local, and the
	/// position is an anchoredPosition from the default anchors.
	/// </summary>
	static GameObject UI(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		RectTransform rect = (RectTransform)go.transform;
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(w, h);
		return go;
	}

	static T UI<T>(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100) where T : Component
	{
		return UI(name, parent, x, y, w, h).AddComponent<T>();
	}

	/// <summary>
	/// Returns its argument, so it can wrap a creation call.
	/// </summary>
	static GameObject Hide(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	static Transform Node(string name, Transform parent, float x, float y, float z)
	{
		// With worldPositionStays false, the position is taken relative to the parent.
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		t.localPosition = new Vector3(x, y, z);
		return t;
	}

	static T Part<T>(string name, Transform parent, Material material) where T : Renderer
	{
		// A renderer on its own child at the parent's origin, with exactly one material.
		T r = Node(name, parent, 0, 0, 0).gameObject.AddComponent<T>();
		r.sharedMaterials = new[] { material };
		return r;
	}

	static Material Mat(string name, string shader)
	{
		// The shader is looked up by name; the name set here belongs to the material, not the
		// shader.
		return new Material(Shader.Find(shader)) { name = name };
	}

	static AnimationClip Clip(string name, float length)
	{
		return new AnimationClip { name = name, length = length };
	}

	static CameraTrack Track(string name, float y, float z, float pitch, bool action = false)
	{
		return new CameraTrack { name = name, type = "easeInOutExpo", position = new Vector3(0, y, z), rotation = new Vector3(pitch, 0, 0), time = 1f, action = action };
	}
}
