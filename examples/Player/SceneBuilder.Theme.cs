// Stands in for the Unity editor: the theme effect prefabs the effect bundles name, laid out in code.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// The theme effects the effect bundles (StreamingAssets/Android/effect/*) name.
	static void RegisterThemePrefabs()
	{
		// Modes fills front.ObjSet as Avatar (0), Mask (1) and CosPlay (2), and the Conan avatar,
		// mask and cosplay objects below go into those slots.
		GameObject conan = Theme("conan_mac");
		CoNanStartAnimationBehaviour intro = conan.AddComponent<CoNanStartAnimationBehaviour>();
		intro.AnimObj = Obj("CoNanIntro", conan, typeof(Animator));
		// The intro animation object starts hidden.
		intro.AnimObj.SetActive(false);
		CoNanFrontCameraManager front = Add<CoNanFrontCameraManager>("CoNanFront", conan);
		Modes(front, front.ObjSet, front.TogglesSet);
		CoNanTotalManager total = conan.AddComponent<CoNanTotalManager>();
		total.PlaySoundBehaviour_BMG = Music(conan, "CoNanBGM");
		// GameObj holds the front manager at 0 and the rear manager at 1; the bowknot goes under
		// the rear one.
		total.GameObj.Add(front.gameObject);
		total.GameObj.Add(Obj("CoNanRear", conan, typeof(CoNanRearCameraManager)));
		Add<GyroByBowknotBehaviour>("Bowknot", total.GameObj[1]);
		Obj("CoNanAvatar", front.ObjSet[0], typeof(MACExpressionEventController), typeof(BundleAvatarUpdateScaleBehaviour));
		Mask("CoNanMask", front.ObjSet[1]);
		AttachCoNanEffectCosPlayBehaviour cosplay = Add<AttachCoNanEffectCosPlayBehaviour>("CoNanCosPlayEffect", front.ObjSet[2]);
		CosPlayItweenChangeColorBehaviour fade = Obj("CoNanCosPlayFade", front.ObjSet[2], typeof(SpriteRenderer), typeof(CosPlayItweenChangeColorBehaviour)).GetComponent<CosPlayItweenChangeColorBehaviour>();
		fade.Sprite = fade.GetComponent<SpriteRenderer>();
		// The fade drives its own SpriteRenderer and is linked to the cosplay effect beside it.
		fade.AttachCoNanEffectCosPlayBehaviour = cosplay;
		MACSetIconUIActiveBehaviour icons = Add<MACSetIconUIActiveBehaviour>("CoNanIcons", front.gameObject);
		icons.UICameraObj = Obj("CoNanButtons", icons.gameObject);

		// Kidd follows the same front/rear layout, with MAC managers.
		GameObject kidd = Theme("kidd_mac");
		MACFrontCameraManager kfront = Add<MACFrontCameraManager>("KiddFront", kidd);
		Modes(kfront, kfront.ObjSet, kfront.TogglesSet);
		MACTotalManager ktotal = kidd.AddComponent<MACTotalManager>();
		ktotal.PlaySoundBehaviour_BMG = Music(kidd, "KiddBGM");
		ktotal.GameObj.Add(kfront.gameObject);
		ktotal.GameObj.Add(Obj("KiddRear", kidd, typeof(MACRearCameraManager)));
		// Facing the camera (yaw 180): the pucker-and-turn detector takes 170-185 degrees as a straight face.
		Obj("KiddAvatar", kfront.ObjSet[0], typeof(KiddEventController), typeof(BundleAvatarRotateByVerticalScreenBehaviour)).transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		Obj("KiddMask", kfront.ObjSet[1], typeof(GetMutilPeopleFaceIdBehaviour), typeof(BundleAvatarRotateBehaviour));
		AttachKiddEffectAvatarBySpeechBehaviour speech = Add<AttachKiddEffectAvatarBySpeechBehaviour>("KiddSpeech", kfront.gameObject);
		// HeroNames and AvatarObjs stay parallel: index 0 pairs the first string with KiddHero,
		// and index 1 pairs the second with CoNanHero. Each object is hidden right after being
		// added, reached as the last entry.
		foreach (string[] hero in new[] { new[] { "基德", "KiddHero" }, new[] { "柯南", "CoNanHero" } })
		{
			speech.HeroNames.Add(hero[0]);
			speech.AvatarObjs.Add(Obj(hero[1], speech.gameObject));
			speech.AvatarObjs[speech.AvatarObjs.Count - 1].SetActive(false);
		}
		// The caption is part of Kidd's show: its animation calls ShowBuildingStr, and it is cleared when the show hides it.
		KiddShowBuildingStrAnimEvent building = Obj("BuildingText", speech.AvatarObjs[0], typeof(Text), typeof(Animator), typeof(KiddShowBuildingStrAnimEvent)).GetComponent<KiddShowBuildingStrAnimEvent>();
		building.BuildingText = building.GetComponent<Text>();
		AnimationClip caption = Clip("BuildingStr", 2f);
		// The event fires ShowBuildingStr half a second into the 2-second caption clip.
		caption.events = new[] { new AnimationEvent { functionName = "ShowBuildingStr", time = 0.5f } };
		building.GetComponent<Animator>().runtimeAnimatorController = new AnimatorOverrideController { ["BuildingStr"] = caption };
		building.AllBuildingStr = "怪盗基德参上";
		KiddCameraMovingBehaviour move = Obj("KiddCamera", kfront.gameObject, typeof(Camera), typeof(KiddCameraMovingBehaviour)).GetComponent<KiddCameraMovingBehaviour>();
		move.AttachKiddEffectAvatarBySpeechBehaviour = speech;
		// The caption has a RectTransform because Obj adds one when a UIBehaviour, such as Text,
		// is among the components.
		move.Tran = building.GetComponent<RectTransform>();
		KiddSetIconUIActiveBehaviour kicons = Add<KiddSetIconUIActiveBehaviour>("KiddIcons", kfront.gameObject);
		kicons.AttachKiddEffectAvatarBySpeechBehaviour = speech;
		kicons.UICameraObj = Obj("KiddButtons", kicons.gameObject);
		Obj("KiddBootText", kfront.gameObject, typeof(Text), typeof(SetActiveBootTextBehaviour));

		// Monkey puts its manager on the root itself, so the mode objects hang straight under
		// monkey; the root's MarkBehaviour comes from Theme.
		GameObject monkey = Theme("monkey_mac");
		monkey.GetComponent<MarkBehaviour>().IsReFixPostion = true;
		monkey.AddComponent<FindGryController>().IsCloseGyroController = true;
		monkey.AddComponent<LookAtCam>();
		MonkeyFrontCameraManager mfront = monkey.AddComponent<MonkeyFrontCameraManager>();
		Modes(mfront, mfront.ObjSet, mfront.TogglesSet);
		Obj("MonkeyAvatar", mfront.ObjSet[0], typeof(GetMutilPeopleFaceIdBehaviour), typeof(BundleAvatarUpdateScaleBehaviour));
		Mask("MonkeyMask", mfront.ObjSet[1]);
	}

	// An effect's root: MarkBehaviour lets LoadEffectBehaviour clear it when the next effect comes.
	static GameObject Theme(string name)
	{
		GameObject root = EngineHost.CreatePrefab(name);
		root.AddComponent<MarkBehaviour>();
		return root;
	}

	static void Mask(string name, GameObject parent)
	{
		BundleAvatarExpressShowBehaviour mask = Obj(name, parent, typeof(GetMutilPeopleFaceIdBehaviour), typeof(BundleAvatarExpressShowBehaviour)).GetComponent<BundleAvatarExpressShowBehaviour>();
		mask.GetMutilPeopleFaceIdBehaviour = mask.GetComponent<GetMutilPeopleFaceIdBehaviour>();
	}

	static PlaySoundBehaviour Music(GameObject parent, string name)
	{
		PlaySoundBehaviour music = Add<PlaySoundBehaviour>(name, parent);
		AudioSource source = music.GetComponent<AudioSource>();
		// 44100 * 30 samples at 44100 Hz on one channel make 30 seconds of mono, looped.
		source.clip = AudioClip.Create(name, 44100 * 30, 1, 44100, false);
		source.loop = true;
		return music;
	}

	// The front-camera modes Avatar/Mask/CosPlay and their toggles (one toggle group).
	static void Modes(Component manager, List<GameObject> objs, List<Toggle> toggles)
	{
		// The three mode toggles share one parent, which ToggleCall treats as their group.
		GameObject group = Obj("ModeToggles", manager.gameObject);
		foreach (string mode in new[] { "Avatar", "Mask", "CosPlay" })
		{
			objs.Add(Obj(mode + "Mode", manager.gameObject));
			ToggleCall call = Obj(mode + "Toggle", group, typeof(Toggle), typeof(ToggleCall)).GetComponent<ToggleCall>();
			call.Target = manager;
			// Method becomes SetActiveAvatar, SetActiveMask or SetActiveCosPlay, sent to the
			// manager by name.
			call.Method = "SetActive" + mode;
			toggles.Add(call.GetComponent<Toggle>());
			// Only the Avatar toggle starts on.
			toggles[toggles.Count - 1].isOn = mode == "Avatar";
		}
	}
}

// A toggle's onValueChanged call as the editor stores it (target and method name, so a copy of the
// prefab calls its own copy), in a toggle group with its siblings: switching one on switches the others off.
public class ToggleCall : MonoBehaviour
{
	/// <summary>
	/// Receives Method through SendMessage on each switch.
	/// </summary>
	public Component Target;
	public string Method;

	void Awake()
	{
		Toggle toggle = GetComponent<Toggle>();
		// Switching one toggle on sets every active Toggle under the same parent: itself on, the
		// rest off. A sibling that goes off fires its own listener with false and sends its Method
		// before this one sends its own. For example, turning Mask on while Avatar is on sends
		// SetActiveAvatar, then SetActiveMask.
		toggle.onValueChanged.AddListener(on =>
		{
			if (on)
			{
				foreach (Toggle other in transform.parent.GetComponentsInChildren<Toggle>())
				{
					other.isOn = other == toggle;
				}
			}
			// Sent whether the toggle went on or off.
			Target.SendMessage(Method);
		});
	}
}
