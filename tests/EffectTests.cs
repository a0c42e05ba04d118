/*
 * Checks settings sent from native code and read from SettingInfo.txt, and effect loading through
 * LoadEffect and LoadAssetBundle. Settings switch bloom on the CameraController object, the avatar
 * shadow and pitch change, and each is reported back as GetSettingInfoStatus(index, value). Effect
 * tests check that one effect clone exists at a time, that a busy loader drops requests, and that
 * failed or cancelled loads leave the loader free.
 */
using System.IO;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class EffectTests : PlayerTest
{
	/// <summary>
	/// Reported effect paths use this absolute folder, while StartEffectThread takes paths relative
	/// to the streaming-assets Android folder.
	/// </summary>
	static readonly string Effects = Application.streamingAssetsPath + "/Android/effect/";

	Transform Shadow()
	{
		// Returns null when no shadow clone sits under Avatar, which the settings-file test relies
		// on.
		return GameObject.Find("Avatar").transform.Find("model_shadow_01(Clone)");
	}

	[Fact]
	public void SettingsFromNativeSetBloomShadowAndPitch()
	{
		// The three commands report as indices 0, 1 and 2, for effect, shadow and pitch in that
		// order.
		Run("ESSettingInfo SetEffectSwitchAction 1", "ESSettingInfo SetShadowSwitchAction 1", "ESSettingInfo SetChangPitchValueAction 5");
		string o = Output.ToString();
		Assert.True(Find<Bloom>("CameraController").enabled);
		Assert.Contains("GetSettingInfoStatus(0, 1)", o);
		Assert.Contains("SetESDataStatisticsData(10, 0, 0, 1, , settinginfo_effect, , )", o);
		Assert.Contains("GetSettingInfoStatus(1, 1)", o);
		Assert.Contains("GetSettingInfoStatus(2, 5)", o);
		CameraController camera = Find<CameraController>("CameraController");
		Assert.True(camera.IsChangePitch);
		Assert.Equal(5, camera.PitchValue);
		Transform shadow = Shadow();
		Assert.True(shadow.gameObject.activeSelf);
		// With the left foot at (-1, 0, -1) and the right at (3, 0, 3), the shadow is expected at
		// their midpoint, x = z = (-1 + 3) / 2 = 1, after one short wait.
		GameObject.Find("Bip001 L Foot").transform.position = new Vector3(-1f, 0f, -1f);
		GameObject.Find("Bip001 R Foot").transform.position = new Vector3(3f, 0f, 3f);
		Run("wait 0.1");
		Assert.Equal(1f, shadow.position.x, 3);
		Assert.Equal(1f, shadow.position.z, 3);
		Run("ESSettingInfo SetShadowSwitchAction 0");
		Assert.False(shadow.gameObject.activeSelf);
	}

	[Theory]
	[InlineData("{\"EffectSwitch\":\"1\",\"ShadowSwitch\":\"1\",\"ChangPitchValue\":\"5\"}", true)]
	[InlineData("{\"EffectSwitch\":", false)]
	public void SettingsFileHoldsDefaultsAndIsAppliedOnNextStart(string saved, bool applied)
	{
		string file = Path.Combine(Persistent, "SettingInfo.txt");
		// Before any change the file holds all-"0" values and bloom is off; the test then saves
		// its own text, clears the output and restarts.
		Assert.Equal("{\"EffectSwitch\":\"0\",\"ShadowSwitch\":\"0\",\"ChangPitchValue\":\"0\"}", File.ReadAllText(file));
		Assert.False(Find<Bloom>("CameraController").enabled);
		File.WriteAllText(file, saved);
		Output.GetStringBuilder().Clear();
		Restart();
		// Valid JSON is applied at start-up, giving shadow and pitch 5; truncated JSON is skipped,
		// and in both cases the file is left exactly as saved rather than rewritten.
		Assert.Equal(applied, Output.ToString().Contains("GetSettingInfoStatus(2, 5)"));
		Assert.Equal(applied, Shadow() != null);
		Assert.Equal(applied, Find<CameraController>("CameraController").IsChangePitch);
		Assert.Equal(saved, File.ReadAllText(file));
	}

	[Fact]
	public void EffectsLoadInTurnAndStop()
	{
		// Each load reports status 1 with its absolute path; loading a second effect removes the
		// first clone, and StopEffectCor removes the current one.
		Run("LoadEffect StartEffectThread effect/conan_mac", "wait 0.2");
		Assert.NotNull(GameObject.Find("conan_mac(Clone)"));
		Assert.Contains("FilterEffectLoadingStatus(1, " + Effects + "conan_mac)", Output.ToString());
		Run("LoadEffect StartEffectThread effect/kidd_mac", "wait 0.2");
		Assert.Null(GameObject.Find("conan_mac(Clone)"));
		Assert.NotNull(GameObject.Find("kidd_mac(Clone)"));
		Assert.Contains("FilterEffectLoadingStatus(1, " + Effects + "kidd_mac)", Output.ToString());
		Run("LoadEffect StopEffectCor x");
		Assert.Null(GameObject.Find("kidd_mac(Clone)"));
	}

	// A load superseded by a later path is dropped; the later path is replayed only in running mode "1",
	// and requests made while busy are dropped.
	[Theory]
	[InlineData("1")]
	[InlineData("0")]
	public void BusyLoaderDropsRequestsAndReplaysTheLastPath(string mode)
	{
		// All requests go in one Run, before the first load can finish, and kidd_mac is sent by
		// absolute path through StartLoadServerEffect.
		Run("LoadEffect CheckEffectModeIsRunning " + mode, "LoadEffect StartEffectThread effect/conan_mac", "LoadEffect StartLoadServerEffect " + Effects + "kidd_mac", "LoadEffect StartEffectThread effect/monkey_mac", "wait 0.3");
		Assert.Null(GameObject.Find("conan_mac(Clone)"));
		Assert.Null(GameObject.Find("monkey_mac(Clone)"));
		Assert.Equal(mode == "1", GameObject.Find("kidd_mac(Clone)") != null);
		// The superseded load never reports success either.
		Assert.DoesNotContain("FilterEffectLoadingStatus(1, " + Effects + "conan_mac)", Output.ToString());
	}

	[Fact]
	public void LoadEffectObjLoadsBundlesInTurn()
	{
		// After both loads the bundle cache entry under key "0" holds kidd_mac, so each load takes
		// that same slot.
		Run("LoadEffect LoadEffectObj " + Effects + "conan_mac", "wait 0.2", "LoadEffect LoadEffectObj " + Effects + "kidd_mac", "wait 0.2");
		Assert.Contains("FilterEffectLoadingStatus(1, " + Effects + "conan_mac)", Output.ToString());
		Assert.Contains("FilterEffectLoadingStatus(1, " + Effects + "kidd_mac)", Output.ToString());
		Assert.Equal("kidd_mac", UtilHelper.DicAssetBundleSet["0"].name);
		Assert.Null(GameObject.Find("conan_mac(Clone)"));
		Assert.NotNull(GameObject.Find("kidd_mac(Clone)"));
	}

	[Fact]
	public void StartEffectCorLoadsTheEffect()
	{
		// Calls the loader directly with the effect name and its absolute path, without going
		// through the command layer.
		Find<LoadAssetBundle>("LoadAssetBundle").StartEffectCor("conan_mac", Effects + "conan_mac");
		Run("wait 0.2");
		Assert.NotNull(GameObject.Find("conan_mac(Clone)"));
		Assert.Contains("FilterEffectLoadingStatus(1, " + Effects + "conan_mac)", Output.ToString());
	}

	// A failed download, cancelled or not, leaves the loader free for the next effect.
	[Fact]
	public void FailedDownloadsAndCancelLeaveTheLoaderUsable()
	{
		LoadAssetBundle loader = Find<LoadAssetBundle>("LoadAssetBundle");
		// One failing load runs straight on the coroutine and another goes through LoadEffect and
		// is then cancelled; the "Exception" check covers errors written to the output.
		loader.StartCoroutine(loader.GetAssetBundleObj(Effects + "missing"));
		Run("LoadEffect LoadEffectObj " + Effects + "missing", "LoadAssetBundle CancelCurrentLoadEffectCor");
		Run("LoadEffect StartEffectThread effect/conan_mac", "wait 0.2");
		Assert.NotNull(GameObject.Find("conan_mac(Clone)"));
		Assert.DoesNotContain("Exception", Output.ToString());
	}
}
