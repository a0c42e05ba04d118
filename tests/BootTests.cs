/*
 * Checks start-up behaviour through the PlayerTest harness. It covers which scene loads depending
 * on camera permission, where the resource paths point, and how pause and resume commands from the
 * native side stop and restart time, audio, face tracking and speech recognition.
 */
using UnityEngine;
using Xunit;

public class BootTests : PlayerTest
{
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void Boot_LoadsMainOnlyWithCameraPermission(bool authorized)
	{
		// The permission command is passed to Restart, so the boot decision is made with it in
		// place; exactly one of CameraController and LoadScene is expected to exist.
		Restart("permission " + authorized);
		Assert.Equal(authorized, GameObject.Find("CameraController") != null);
		Assert.Equal(!authorized, GameObject.Find("LoadScene") != null);
	}

	[Fact]
	public void ResourcePaths_LocalDefaultsThenNativeServerPath()
	{
		// The native base path gets "model/" and "ui/" appended, and after a restart both paths
		// fall back to the streaming-assets defaults, so the native value does not outlive a
		// restart.
		Run("ESSetResourcePath SetCommonPathByNative /sdcard/res/");
		Assert.Equal("/sdcard/res/model/", ESSetResourcePathBehaviour.CommonResPath);
		Assert.Equal("/sdcard/res/ui/", ESSetResourcePathBehaviour.CommonResUIPath);
		Restart();
		string local = "file://" + Application.streamingAssetsPath;
		Assert.Equal(local + "/Android/", ESSetResourcePathBehaviour.CommonResPath);
		Assert.Equal(local + "/ExpressShow/", ESSetResourcePathBehaviour.CommonResUIPath);
	}

	[Fact]
	public void PauseAndResume_FromNative()
	{
		// Cleared before Restart so the value is already in force during start-up.
		UtilHelper.IsCanFUSetRuningModeFlag = false;
		Restart();
		Run("Pause PauseUnity", "face 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Assert.Equal(0, FaceunityWorker.fu_IsTracking());
		Assert.Contains("send(asr.stop", Output.ToString());
		// Starts are counted rather than looked for, since earlier output can already hold a
		// start; resuming must add exactly one more.
		int starts = Count("send(asr.start");
		Run("Pause StartUnity", "face 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.Equal(1, FaceunityWorker.fu_IsTracking());
		Assert.Equal(starts + 1, Count("send(asr.start"));
	}
}
