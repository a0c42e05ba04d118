/*
 * Tests of the Player's theme effects. Each test sends text commands through Run on an app the
 * base class has just started. It then checks which objects GameObject.Find can still see,
 * component values, and what the Player printed to Output. Timed behaviour is checked by stepping
 * time with "wait" commands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ThemeTests : PlayerTest
{
	/// <summary>
	/// GameObject.Find returns only active objects, so a deactivated object counts as absent here
	/// as well.
	/// </summary>
	static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	string[] Lines(string part)
	{
		// Trim also drops a trailing '\r', so lines compare equal whichever line ending was
		// printed.
		return Output.ToString().Split('\n').Where(l => l.Contains(part)).Select(l => l.Trim()).ToArray();
	}

	[Fact]
	public void CoNanModesReportClicksAndCosPlayFadesEveryTime()
	{
		// The second MaskToggle targets the mode already shown and must add no click report, as
		// the expected list below shows.
		Run("LoadEffect StartEffectThread effect/conan_mac", "wait 0.5", "MaskToggle isOn true", "MaskToggle isOn true");
		Assert.True(Active("CoNanIntro"));
		Assert.True(Active("MaskMode"));
		Assert.False(Active("AvatarMode"));
		// Running the cosplay cycle twice proves the fade plays on every switch, not only the
		// first: black at 2 s, white again by 4.5 s.
		for (int i = 0; i < 2; i++)
		{
			Run("CosPlayToggle isOn true", "wait 2");
			SpriteRenderer fade = Find<SpriteRenderer>("CoNanCosPlayFade");
			Assert.Equal(Color.black.ToString(), fade.color.ToString());
			Run("wait 2.5");
			Assert.Equal(Color.white.ToString(), fade.color.ToString());
			Run("AvatarToggle isOn true");
		}
		Assert.False(Active("CoNanIntro"));
		// Loading reports "avatar", the repeated mask toggle reports once, and each loop pass adds
		// "cosplay" then "avatar". Splitting on "conan_mac_" and trimming ')' leaves only the mode
		// suffix.
		Assert.Equal(new[] { "avatar", "mask", "cosplay", "avatar", "cosplay", "avatar" }, Lines("SetFilterMACButtonClickCountStatus(conan_mac, ").Select(l => l.Split("conan_mac_")[1].TrimEnd(')')));
	}

	[Theory]
	[InlineData("kidd_mac")]
	[InlineData("monkey_mac")]
	public void KiddAndMonkeyReportModesMonkeyHidesPreviewForAvatar(string theme)
	{
		Run("LoadEffect StartEffectThread effect/" + theme, "wait 0.5");
		bool monkey = theme == "monkey_mac";
		// Monkey hides the camera preview in avatar mode while kidd keeps it, but both show it in
		// mask mode.
		Assert.Equal(!monkey, Active("CameraView"));
		Run("MaskToggle isOn true");
		Assert.True(Active("MaskMode"));
		Assert.False(Active("AvatarMode"));
		Assert.True(Active("CameraView"));
		// Count matches the exact argument pair, so a duplicate mask report fails the test.
		Assert.Equal(1, Count("(" + theme + ", " + theme + "_mask)"));
	}

	[Fact]
	public void KiddSpeechShowsHeroMovesCameraHidesButtons()
	{
		// A phrase given to VoiceBehavior starts no show, and the 柯南 sent 2 s into the kidd show
		// is ignored, as CoNanHero stays hidden.
		Run("LoadEffect StartEffectThread effect/kidd_mac", "wait 0.5", "VoiceBehavior GetResult 你好", "KiddSpeech GetResult 我是怪盗基德", "wait 2", "KiddSpeech GetResult 柯南");
		Text caption = Find<Text>("BuildingText");
		Assert.True(Active("KiddHero"));
		Assert.False(Active("CoNanHero"));
		Assert.False(Active("KiddButtons"));
		// While the show runs the camera sits at z 3 and the caption is enlarged; both reset once
		// it ends after about 5 s.
		Assert.Equal("(0.0, 0.0, 3.0)", GameObject.Find("KiddCamera").transform.position.ToString());
		Assert.Equal("(2.5, 2.5, 2.5)", caption.transform.localScale.ToString());
		Assert.Equal("怪盗基德参上", caption.text);
		Run("wait 3.1");
		Assert.False(Active("KiddHero"));
		Assert.True(Active("KiddButtons"));
		Assert.Equal("(0.0, 0.0, 0.0)", GameObject.Find("KiddCamera").transform.position.ToString());
		Assert.Equal("(1.9, 1.9, 1.9)", caption.transform.localScale.ToString());
		Assert.Equal("", caption.text);
		Run("KiddSpeech GetResult 柯南", "wait 1");
		Assert.True(Active("CoNanHero"));
		// A camera switch during the show ends it; the show's end leaves the subtitle drifting until it expires.
		Run("SwitchCamera SwitchCameraAction", "wait 0.5", "SwitchCamera SwitchCameraAction", "wait 0.5");
		Assert.False(Active("CoNanHero"));
		Assert.Equal("(0.0, 0.0, 0.0)", GameObject.Find("KiddCamera").transform.position.ToString());
		Assert.Equal("(1.9, 1.9, 1.9)", caption.transform.localScale.ToString());
		// Subtitles left behind by the show expire on their own after this wait.
		Run("wait 5.5");
		Assert.Empty(GameObject.Find("Subtitles").GetComponentsInChildren<Text>());
		Run("KiddSpeech GetResult 基德", "wait 1");
		Assert.Equal("怪盗基德参上", caption.text);
	}

	[Fact]
	public void MACIconsHideWhileRecording()
	{
		// The video path lies in the temporary folder that Dispose deletes.
		Run("LoadEffect StartEffectThread effect/conan_mac", "wait 0.5", "CameraController StartRecordVideoButton " + Persistent + "/v.mp4", "wait 0.5");
		Assert.False(Active("CoNanButtons"));
		Run("CameraController StopRecordVideoButton", "wait 0.5");
		Assert.True(Active("CoNanButtons"));
	}

	[Fact]
	public void DayOrNightByClockAndThemeMusicPlays()
	{
		// No wait runs between these commands and the checks, so Day and Night switch as soon as
		// the range changes.
		Run("DayNight MinValue 0", "DayNight MaxValue 23");
		Assert.True(Active("Day") && !Active("Night"));
		Run("DayNight MaxValue -1");
		Assert.True(Active("Night") && !Active("Day"));
		Run("LoadEffect StartEffectThread effect/conan_mac", "wait 0.5");
		Assert.True(Find<AudioSource>("CoNanBGM").isPlaying);
	}

	[Fact]
	public void SpeechResultsBecomeSubtitlesThatExpire()
	{
		// Temporary results create no subtitle; each final result adds a line, and the second sits
		// 45 units lower.
		Run("VoiceBehavior GetTempResult 你好", "VoiceBehavior GetTempResult 你好世界", "VoiceBehavior GetResult 你好世界。", "VoiceBehavior GetResult 再见");
		Text[] subtitles = GameObject.Find("Subtitles").GetComponentsInChildren<Text>();
		Assert.Equal(new[] { "你好世界。", "再见" }, subtitles.Select(t => t.text));
		Assert.Equal(-45f, ((RectTransform)subtitles[1].transform).anchoredPosition.y);
		Run("VoiceBehavior NetWorkError", "VoiceBehavior StreamRecognize /data/a.pcm", "VoiceMessage ShowVoiceMessageInfo 请说话", "wait 12.1");
		Assert.Empty(GameObject.Find("Subtitles").GetComponentsInChildren<Text>());
		Assert.Equal("请说话", Find<Text>("VoiceMessage").text);
		// Exactly two printed start requests must carry the endpoint-timeout setting, and only one
		// may name the given input file.
		Assert.Equal(2, Lines("create.send(asr.start, {\"appid\"").Count(l => l.Contains("vad.endpoint-timeout")));
		Assert.Single(Lines("\"infile\":\"/data/a.pcm\""));
	}
}
