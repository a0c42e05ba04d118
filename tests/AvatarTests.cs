/*
 * Scene tests of the avatar maker, run through PlayerTest: each Run step is a scripted command (a
 * tap, touch, wait or direct call on a named object), and the test then reads the scene and the
 * saved AvatarData.txt. Saved() parses the first set of that file, so its assertions see what the
 * menus committed, not only what is on screen. Restart reloads the player with the persistent
 * folder kept, which is how the tests prove that saved entries and pictures come back. Several
 * tests depend on the state left by earlier steps in the same Run, so the order of the commands
 * matters.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AvatarTests : PlayerTest
{
	AvatarMaker Maker => Find<AvatarMaker>("Avatar");
	AvatarMenuController Menu => Find<AvatarMenuController>("AvatarMenu");
	string SavePath => Path.Combine(Persistent, "AvatarData.txt");
	/// <summary>
	/// The tag is looked up on every read, so the property still works after a Restart.
	/// </summary>
	Transform Cam => GameObject.FindGameObjectWithTag("FaceUnityCamera").transform;

	/// <summary>
	/// File.ReadAllText throws when the file is absent, so call this only after something has been
	/// saved.
	/// </summary>
	AvatarDataItem[] Saved()
	{
		return JsonUtility.FromJson<AvatarDataSets>(File.ReadAllText(SavePath)).sets[0].items;
	}

	/// <summary>
	/// True when layer 0 of the animator is currently in the named state.
	/// </summary>
	static bool State(Animator animator, string name)
	{
		return animator.GetCurrentAnimatorStateInfo(0).IsName(name);
	}

	[Fact]
	public void Start_BuildsRowsThenRestoresSavedEntries()
	{
		// Before any save exists, the first menu builds six item rows and writes no file.
		Assert.Equal(6, Menu.parent1.GetComponentsInChildren<MenuItem1Event>().Length);
		Assert.False(File.Exists(SavePath));
		// Long hair (its mutex clears the cap), the cap, an out-of-range clothes entry, face parts of a wrong length.
		File.WriteAllText(SavePath, "{\"sets\":[{\"items\":[{\"index\":2},{\"index\":1},{\"index\":9},{\"parts\":[{},{}]},{},{}]}]}");
		Restart();
		Assert.Equal("hair_long(Clone)", Maker.equips[1].name);
		Assert.False(Maker.equips[2].activeSelf);
		AvatarDataItem[] saved = Saved();
		// Entry 0 keeps the long hair. The cap's index 1 is cleared to 0 by the hair's mutex, and
		// the out-of-range 9 falls back to 0.
		Assert.Equal(new[] { 2, 0, 0 }, new[] { saved[0].index, saved[1].index, saved[2].index });
		// Empty part objects come back holding six values.
		Assert.Equal(6, saved[3].parts[1].values.Length);
	}

	[Fact]
	public void OpenItem_ListsEntriesMovesCameraPlaysIdle_AgainCloses()
	{
		Animator body = Find<AnimationController>("Avatar").animators[0];
		// A dance is started first, so the idle state checked later can only come from opening the
		// item.
		body.SetTrigger("dance");
		Run("tap AvatarMenuItem1 0", "wait 1.5");
		Assert.True(Menu.menu2.activeSelf);
		Assert.Equal(3, Menu.parent2.GetComponentsInChildren<MenuItem2Event>().Length);
		Assert.Equal(3, Menu.parent4.GetComponentsInChildren<MenuItem2Event>().Length);
		// Opening the item moves the camera to a close-up at height 0.45 and depth 2, pitched 5
		// degrees. Closing it returns the camera to the origin at 8 degrees.
		Near(new Vector3(0, 0.45f, 2), Cam.position);
		Assert.Equal(5f, Cam.eulerAngles.x, 2);
		Assert.True(State(body, "idle"));
		Run("tap AvatarMenuItem1 0", "wait 1.5");
		Assert.False(Menu.menu2.activeSelf);
		// GetComponentsInChildren skips inactive objects here, so this shows only that no active
		// rows remain.
		Assert.Equal(0, Menu.parent2.GetComponentsInChildren<MenuItem2Event>().Length);
		Near(Vector3.zero, Cam.position);
		Assert.Equal(8f, Cam.eulerAngles.x, 2);
	}

	[Fact]
	public void ItemWithAPartMissingOnTheModel_ClosesAgain()
	{
		// The male model has no mouth, so the face item lists only its eyes part.
		GameObject male = Find<SelectESModelTypeBehaviour>("SelectModel").ModelObjSet[1];
		Object.DestroyImmediate(male.transform.Find("body_default/Bip001 Pelvis/Bip001 Head/face_default/mouth").gameObject);
		// The steps pick the male model and then tap the face item twice. With only one part
		// listed, the second tap must still close the item, its board and the close-up.
		Run("SelectModel SelectModelAction 1", "wait 2", "tap AvatarMenuItem1 3", "wait 1.5", "tap AvatarMenuItem1 3", "wait 1.5");
		// The male model has a menu object of its own, so the Menu property would read the wrong
		// one.
		AvatarMenuController menu = Find<AvatarMenuController>("AvatarMaleMenu");
		Assert.False(menu.menu2.activeSelf);
		Assert.False(menu.adjustBoard.activeSelf);
		Near(Vector3.zero, Cam.position);
	}

	[Fact]
	public void EquipEntry_ReplacesSlotRebindsAndClearsMutex()
	{
		AnimationController anim = Find<AnimationController>("Avatar");
		Run("tap AvatarMenuItem1 1", "wait 0.5", "tap AvatarMenuItem2 1", "wait 0.5");
		Assert.Equal("cap(Clone)", Maker.equips[2].name);
		// The long hair is hung under the head bone, and its material gets _Value 0.3. Its mutex
		// hides the cap that was just equipped.
		Run("tap AvatarMenuItem1 0", "wait 0.5", "tap AvatarMenuItem2 2", "wait 0.5");
		GameObject hair = Maker.equips[1];
		Assert.Equal("hair_long(Clone)", hair.name);
		Assert.Equal("Bip001 Head", hair.transform.parent.name);
		Assert.Equal(0.3f, hair.GetComponentInChildren<Renderer>().materials[0].GetFloat("_Value"));
		Assert.False(Maker.equips[2].activeSelf);
		Run("tap AvatarMenuItem1 2", "wait 0.5", "tap AvatarMenuItem2 1", "wait 0.5");
		Animator dress = Maker.equips[3].GetComponent<Animator>();
		Assert.Contains(dress, anim.animators);
		// The new dress's animator joins the controller's list and starts at the same normalized
		// time as the others, to three places.
		Assert.Equal(anim.animators[1].GetCurrentAnimatorStateInfo(0).normalizedTime, dress.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
		AvatarDataItem[] saved = Saved();
		// The save shows the long hair, the cap cleared to 0 by the mutex, and dress entry 1.
		Assert.Equal(new[] { 2, 0, 1 }, new[] { saved[0].index, saved[1].index, saved[2].index });
	}

	[Fact]
	public void AdjustPart_MovesEyesAndCommitsWhenTouchEnds()
	{
		Run("tap AvatarMenuItem1 3", "tap AvatarMenuPart 0", "touch 500,1500", "AvatarMenu UpDownButton 3", "Slider0 value 0.005", "AvatarMenu ChangeStatusButton 1", "AvatarMenu UpDownButton 1");
		Transform left = GameObject.Find("eye_L").transform, right = GameObject.Find("eye_R").transform;
		// The slider's 0.005 moves both eyes 0.005 toward the middle from ±0.03, mirrored left and
		// right. The button presses add 0.0004 of height and a 0.6-degree tilt, which the right
		// eye shows as 359.4.
		Near(new Vector3(-0.025f, 0.0204f, 0.08f), left.localPosition);
		Near(new Vector3(0.025f, 0.0204f, 0.08f), right.localPosition);
		Assert.Equal(0.6f, left.localEulerAngles.z, 3);
		Assert.Equal(359.4f, right.localEulerAngles.z, 3);
		// The finger is still down, so nothing has been saved yet.
		Assert.Equal(0f, Saved()[3].parts[0].values[0]);
		Run("release", "wait 0.1");
		// On release the six values are saved in order: 0.005, 0.0004, 0.6 and three zeros.
		Assert.Equal(new[] { 0.005f, 0.0004f, 0.6f, 0f, 0f, 0f }, Saved()[3].parts[0].values);
		Assert.Contains("SetESDataStatisticsData(1, 3, 0, 0, , , Face, Natural)", Output.ToString());
		// A committed change enables the reset button.
		Assert.True(Menu.clearButton.interactable);
	}

	[Fact]
	public void Colour_HsvFloatsSliderTextureAndMaterialColour()
	{
		Material hair = Maker.equips[1].GetComponentInChildren<Renderer>().materials[0];
		Run("tap AvatarMenuItem1 0", "tap AvatarMenuColor 1", "Slider2 value 0.4", "wait 0.1");
		// Colour 1 sets the hue, saturation and value floats to 0.08, 0.6 and 0.5. The slider's
		// 0.4 goes into _AlphaScale and into the saved colorvalue.
		Assert.Equal(new[] { 0.08f, 0.6f, 0.5f, 0.4f }, new[] { hair.GetFloat("_Hue"), hair.GetFloat("_Saturation"), hair.GetFloat("_Value"), hair.GetFloat("_AlphaScale") });
		Assert.Equal(0.4f, Saved()[0].colorvalue);
		Run("tap AvatarMenuColor 2", "wait 0.2");
		// Colour 2 swaps the hair texture itself, and the save records colour index 2.
		Assert.Equal("hair_gold", hair.mainTexture.name);
		Assert.Equal(2, Saved()[0].colorindex);
		Run("tap AvatarMenuItem1 2", "tap AvatarMenuColor 1");
		// On the clothes slot, the same colour index sets the plain material colour instead of the
		// hair's shader floats.
		Assert.Equal(new Color(0.8f, 0.1f, 0.1f), Maker.equips[3].GetComponentInChildren<Renderer>().materials[0].color);
	}

	[Fact]
	public void UndoSampleResetAndRandom()
	{
		Run("tap AvatarMenuItem1 3", "tap AvatarMenuPart 1", "Slider0 value 0.005", "wait 0.1");
		Transform mouth = GameObject.Find("mouth").transform;
		// The mouth starts at height -0.04, and the slider raises it by 0.005.
		Assert.Equal(-0.035f, mouth.localPosition.y, 4);
		// The sample is stored before the undo, so loading it later brings back the edit that was
		// cancelled.
		Run("AvatarMenu SaveSample", "AvatarMenu CancelButton", "wait 0.2");
		Assert.Equal(-0.04f, mouth.localPosition.y, 4);
		Run("AvatarMenu LoadSample", "wait 0.2");
		Assert.Equal(-0.035f, mouth.localPosition.y, 4);
		Run("AvatarMenu ClearButton");
		// Reset puts the mouth back to its default and disables the reset button, since nothing is
		// changed any more.
		Assert.Equal(-0.04f, mouth.localPosition.y, 4);
		Assert.False(Menu.clearButton.interactable);
		Run("AvatarMenu RandomButton", "wait 0.5");
		AvatarDataItem[] saved = Saved();
		// The random picks are read back from the save: index 0, 1 or 2 names the hair now worn,
		// and the cap shows only for a nonzero index.
		Assert.Equal(new[] { "hair_default", "hair_short(Clone)", "hair_long(Clone)" }[saved[0].index], Maker.equips[1].name);
		Assert.Equal(saved[1].index > 0, Maker.equips[2].activeSelf);
		// The long hair's mutex also holds for random picks, so the long hair is never worn with a
		// cap.
		Assert.False(saved[0].index == 2 && saved[1].index > 0);
		Assert.Contains("SetESDataStatisticsData(6, 0, 0, 1, 0%, , , )", Output.ToString());
	}

	[Fact]
	public void UndoRing_KeepsOneEarlierStateUntilTheNextSave()
	{
		// A cancel with nothing to undo writes no save file.
		Run("AvatarMenu CancelButton");
		Assert.False(File.Exists(SavePath));
		// Two edits are made: first the mouth, then, after returning to the part list, the eyes.
		Run("tap AvatarMenuItem1 3", "tap AvatarMenuPart 1", "Slider0 value 0.005", "wait 0.1", "AvatarMenu ReturnButton", "tap AvatarMenuPart 0", "Slider0 value 0.005", "wait 0.1");
		Assert.True(Menu.cancelButton.interactable);
		// Only the eye edit is undone. The second cancel finds nothing left and disables the
		// button. The mouth keeps its 0.005, both on screen and in the save.
		Run("AvatarMenu CancelButton", "wait 0.2", "AvatarMenu CancelButton", "wait 0.2");
		Assert.False(Menu.cancelButton.interactable);
		Assert.Equal(-0.03f, GameObject.Find("eye_L").transform.localPosition.x, 4);
		Assert.Equal(-0.035f, GameObject.Find("mouth").transform.localPosition.y, 4);
		Assert.Equal(0.005f, Saved()[3].parts[1].values[0]);
		// Equipping a coloured entry opens its colour tab, which saves nothing of its own.
		Run("tap AvatarMenuItem1 0", "tap AvatarMenuItem2 1", "wait 0.5", "AvatarMenu CancelButton", "wait 0.5");
		// Cancelling after equipping hair entry 1 restores index 0, because the colour tab that
		// opened stored no state on top of it.
		Assert.Equal(0, Saved()[0].index);
	}

	[Fact]
	public void HideMenuThenPinchZoomsToTheFaceOrFullTrack()
	{
		CameraTrack[] tracks = Find<CameraPathController>("CameraPath").cameraTracks;
		Transform menu = Menu.menu.transform;
		float x = menu.position.x;
		Run("AvatarMenu HideMenu true", "wait 1");
		// Hiding the menu slides it to the left.
		Assert.True(menu.position.x < x);
		// Fingers held longer than a tap, so the music menu stays and the zoom holds.
		Run("touch 100,800 200,800", "wait 0.2", "touch 0,800 1100,800", "release", "wait 1");
		// Spreading the fingers from 100 to 1100 pixels apart zooms in to track 4. Pinching them
		// from 2100 down to 100 apart goes out to track 1.
		Near(tracks[4].position, Cam.position);
		Near(tracks[4].rotation, Cam.rotation.eulerAngles);
		Run("touch 0,800 2100,800", "wait 0.2", "touch 0,800 100,800", "release", "wait 1");
		Near(tracks[1].position, Cam.position);
		Near(tracks[1].rotation, Cam.rotation.eulerAngles);
		Run("AvatarMenu HideMenu false", "wait 2");
		// Showing the menu again undoes both: the menu returns to its starting x and the camera to
		// the origin.
		Assert.Equal(x, menu.position.x, 3);
		Near(Vector3.zero, Cam.position);
	}

	[Fact]
	public void CustomBackground_DefaultThenAlbumPictureKeptAcrossStarts()
	{
		Renderer quad = GameObject.Find("Quad").GetComponent<Renderer>();
		CustomizeBG custom = Find<CustomizeBG>("CustomBG");
		Run("tap AvatarMenuItem1 5", "tap AvatarMenuItem2 1", "wait 0.2");
		Assert.Equal("a_bgpic_custom", quad.material.mainTexture.name);
		Assert.True(custom.menu.activeSelf);
		// While the picture file does not exist yet, the result handler only stores "0" under
		// CustomBMGUIStatus.
		Run("CustomBG SelectAlubmAction", "BGPicture UpdateBMGResourceByResult x", "wait 0.2");
		Assert.Contains("currentActivity.SelectAlubmStatus(image.png)", Output.ToString());
		Assert.Equal("0", PlayerPrefs.GetString("CustomBMGUIStatus"));
		Directory.CreateDirectory(Path.Combine(Persistent, "BluShow", "Temp"));
		// The album picture is read from Temp/image.png under the persistent folder. A 4x2 JPG
		// makes its width easy to check.
		File.WriteAllBytes(Path.Combine(Persistent, "BluShow", "Temp", "image.png"), new Texture2D(4, 2).EncodeToJPG());
		Run("BGPicture UpdateBMGResourceByResult x", "wait 0.2");
		Assert.Equal(4, quad.material.mainTexture.width);
		Assert.Equal(4, custom.UploadImageBMG.sprite.texture.width);
		Restart();
		// After the restart the quad shows the saved picture without any tap.
		Assert.Equal(4, GameObject.Find("Quad").GetComponent<Renderer>().material.mainTexture.width);
		custom = Find<CustomizeBG>("CustomBG");
		Run("tap AvatarMenuItem1 5", "tap AvatarMenuItem2 0");
		// Entry 0 hides the custom menu, removes the quad's texture and saves index 0.
		Assert.False(custom.menu.activeSelf);
		Assert.Null(GameObject.Find("Quad").GetComponent<Renderer>().material.mainTexture);
		Assert.Equal(0, Saved()[5].index);
	}

	[Fact]
	public void Animation_DanceIdleAndRandomIdleInStep()
	{
		AnimationController anim = Find<AnimationController>("Avatar");
		Run("tap MusicMenuItem 0", "wait 0.5", "Avatar PlayIdleAnimation");
		Assert.All(anim.animators, a => Assert.True(State(a, "idle")));
		Run("Avatar PlayDanceAnimation Morning");
		Assert.All(anim.animators, a => Assert.True(State(a, "dance")));
		// Song A, picked from the music menu, plays dance_a.
		Assert.Equal("dance_a", anim.animators[0].GetCurrentAnimatorClipInfo(0)[0].clip.name);
		// Song B picked while dancing: its clip goes into dance2 and "change" moves every animator there.
		Run("tap MusicMenuItem 1", "wait 0.5");
		Assert.All(anim.animators, a => Assert.Equal("dance_b", a.GetCurrentAnimatorClipInfo(0)[0].clip.name));
		// The random idle comes 5-10 s after the avatar's start and goes back to idle when its clip ends.
		Run("Avatar PlayIdleAnimation");
		// Polls in 0.1-second steps for at most 9 seconds until the body animator reaches the
		// random state.
		for (int i = 0; i < 90 && !State(anim.animators[0], "random"); i++)
		{
			Run("wait 0.1");
		}
		// Every animator plays the wave, not only the body.
		Assert.All(anim.animators, a => Assert.Equal("wave", a.GetCurrentAnimatorClipInfo(0)[0].clip.name));
		Run("wait 1.5");
		Assert.All(anim.animators, a => Assert.True(State(a, "idle")));
	}

	[Fact]
	public void Dance_SameSongOnlyRetriggersAndAPartSwapKeepsDancing()
	{
		AnimationController anim = Find<AnimationController>("Avatar");
		// The dress is on, song A dances and is asked for again.
		Run("tap AvatarMenuItem1 2", "tap AvatarMenuItem2 1", "wait 0.5", "tap AvatarMenuItem1 2", "tap MusicMenuItem 0", "wait 0.5", "Avatar PlayDanceAnimation Morning", "wait 0.1");
		Assert.All(anim.animators, a => Assert.True(State(a, "dance")));
		// Song B dances in dance2; the reset swaps the dress back to the default clothes, which dance on with it.
		Run("tap MusicMenuItem 1", "wait 0.5", "AvatarMenu ClearButton", "wait 0.1");
		Assert.Equal("clothes_default", Maker.equips[3].name);
		// The restored default clothes dance on in step, playing dance_b like the rest.
		Assert.All(anim.animators, a => Assert.Equal("dance_b", a.GetCurrentAnimatorClipInfo(0)[0].clip.name));
	}
}
