/*
 * Drives CameraController, SwitchCamera, the flash and torch toggles and the preview window
 * through command strings. Each test then checks camera state, written files, raised events and
 * the calls reported to native code in the harness output. Photo and video tests check that a
 * capture in progress ignores further requests and that the torch is on only while capturing.
 * Camera switching is checked for icon swaps, a short disable of the FaceUnity camera, theme scene
 * and music swaps, and a latch that drops a second switch until the first is reported.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NatCamU.Core;
using UnityEngine;
using Xunit;

public class CameraTests : PlayerTest
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Photo_WritesJpegAndReturnsPath(bool flash)
	{
		string path = Path.Combine(Persistent, "a.jpg");
		NatCam.Camera.TorchMode = Switch.Off;
		int stops = 0;
		Find<CameraController>("CameraController").OnStopTakePhotoed += (s, e) => stops++;
		// Auto-flash is set in the same Run as the shutter, so the torch is read while the photo
		// is still pending; after the 1.5 s wait it must be back Off whatever the flash setting
		// was.
		Run("CameraController CameraAutoFlashButton " + flash, "CameraController PhotoButton " + path);
		Assert.Equal(flash, NatCam.Camera.TorchMode == Switch.On);
		Run("wait 1.5");
		// 0xFF 0xD8 is the JPEG start-of-image marker, and no ReadPixels call is expected, so the
		// image is not taken by reading back the screen.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(path).Take(2));
		Assert.Equal(1, Count("ReturnPhotoPath(" + path + ")"));
		Assert.Equal(0, Count("ReadPixels"));
		Assert.Equal(Switch.Off, NatCam.Camera.TorchMode);
		Assert.Equal(1, stops);
	}

	[Fact]
	public void Photo_IgnoredWhileBusy_FailedWriteReturnsNoPath()
	{
		// The folder "none" is never created, so the first write fails and null is reported; the
		// second press comes while the first is still busy and is dropped, so b appears only after
		// a later press.
		string bad = Path.Combine(Persistent, "none", "a.jpg"), b = Path.Combine(Persistent, "b.jpg");
		Run("CameraController PhotoButton " + bad, "CameraController PhotoButton " + b, "wait 0.2");
		Assert.Equal(1, Count("ReturnPhotoPath(null)"));
		Assert.False(File.Exists(b));
		Run("CameraController PhotoButton " + b, "wait 0.2");
		Assert.True(File.Exists(b));
	}

	[Fact]
	public void Video_RecordsFileAndReportsIt()
	{
		string path = Path.Combine(Persistent, "v.mp4");
		CameraController cc = Find<CameraController>("CameraController");
		List<string> events = new List<string>();
		cc.OnStartRecorded += (s, e) => events.Add("start");
		cc.OnStopRecorded += (s, e) => events.Add("stop");
		Run("CameraController StartRecordVideoButton " + path, "wait 0.5", "CameraController StopRecordVideoButton");
		// Only the start of the recorded file is compared; the empty second argument in both
		// reported calls is part of the expected text.
		Assert.StartsWith("NatCam recording 720x1280 bitrate 2764800 pitch 0 streams 10", File.ReadAllText(path));
		Assert.Equal(1, Count("ReturnVideoPath(" + path + ", , 1)"));
		Assert.Equal(1, Count("SetESDataStatisticsByRecord(" + path + ", , 1, "));
		Assert.Equal(new[] { "start", "stop" }, events);
	}

	[Fact]
	public void Video_SecondStartIgnored_PitchAndTorchApplied()
	{
		string a = Path.Combine(Persistent, "a.mp4"), b = Path.Combine(Persistent, "b.mp4");
		// With pitch change on, the recording carries pitch 6 instead of 0; the second start
		// during recording is ignored, so b is never written, only one path is reported and the
		// second stop does nothing further.
		Find<CameraController>("CameraController").IsChangePitch = true;
		Run("CameraController CameraAutoFlashButton true", "CameraController StartRecordVideoButton " + a, "CameraController StartRecordVideoButton " + b);
		Assert.Equal(Switch.On, NatCam.Camera.TorchMode);
		Run("CameraController StopRecordVideoButton", "CameraController StopRecordVideoButton");
		Assert.Equal(Switch.Off, NatCam.Camera.TorchMode);
		Assert.Contains(" pitch 6 ", File.ReadAllText(a));
		Assert.False(File.Exists(b));
		Assert.Equal(1, Count("ReturnVideoPath("));
	}

	[Fact]
	public void SwitchCamera_IconsBlackoutAndStatus()
	{
		// The FaceUnity camera is disabled right after the switch and enabled again within 0.5 s,
		// when status 1 for the rear camera also goes out.
		Camera fu = Find<Camera>("FaceUnityCamera");
		Run("SwitchCamera SwitchCameraAction");
		Assert.Equal(Facing.Rear, NatCam.Camera.Facing);
		Assert.NotNull(GameObject.Find("RearCameraIcon"));
		Assert.Null(GameObject.Find("FrontCameraIcon"));
		Assert.False(fu.enabled);
		Run("wait 0.5");
		Assert.Equal(1, Count("ChangeSwitchCameraStatus(1)"));
		Assert.Equal(1, Count("SetESDataStatisticsData(9, 0, 0, 1, , previewwindowcameraswitch, , )"));
		Assert.True(fu.enabled);
	}

	[Theory]
	[InlineData("conan_mac", "CoNanFront", "CoNanRear", "CoNanBGM")]
	[InlineData("kidd_mac", "KiddFront", "KiddRear", "KiddBGM")]
	public void SwitchCamera_ThemeSwapsSceneAndMusic(string effect, string front, string rear, string music)
	{
		// The 1 s wait lets the effect finish loading before its music source is looked up; rear
		// swaps in the rear scene and stops the music, and switching back restores both.
		Run("LoadEffect StartEffectThread effect/" + effect, "wait 1");
		AudioSource bgm = Find<AudioSource>(music);
		Run("CameraController CameraChangeButton");
		Assert.Null(GameObject.Find(front));
		Assert.NotNull(GameObject.Find(rear));
		Assert.False(bgm.isPlaying);
		Run("wait 0.5", "CameraController CameraChangeButton");
		Assert.NotNull(GameObject.Find(front));
		Assert.Null(GameObject.Find(rear));
		Assert.True(bgm.isPlaying);
	}

	[Fact]
	public void SwitchCamera_CoNanSwapsAfterItsManagerIsReenabled()
	{
		Run("LoadEffect StartEffectThread effect/conan_mac", "wait 1");
		// Toggling enabled runs the manager's disable and enable paths; the swap must still happen
		// afterwards, and pitch change is expected on once the rear scene is in.
		CoNanTotalManager total = Object.FindObjectOfType<CoNanTotalManager>();
		total.enabled = false;
		total.enabled = true;
		Run("CameraController CameraChangeButton");
		Assert.Null(GameObject.Find("CoNanFront"));
		Assert.NotNull(GameObject.Find("CoNanRear"));
		Assert.True(Find<CameraController>("CameraController").IsChangePitch);
	}

	[Fact]
	public void SwitchCamera_LatchedUntilReported()
	{
		// Both presses come before the 0.5 s wait, so the second is dropped while the first is
		// unreported: the camera ends on Rear, not back on Front, and only one status goes out.
		Run("CameraController CameraChangeButton", "CameraController CameraChangeButton", "wait 0.5");
		Assert.Equal(Facing.Rear, NatCam.Camera.Facing);
		Assert.Equal(1, Count("ChangeSwitchCameraStatus("));
	}

	[Fact]
	public void FlashAndTorchToggles()
	{
		CameraController cc = Find<CameraController>("CameraController");
		// FlashToggle sets a flag and reports 1 or 0, each once, while TorchToggle switches the
		// torch itself.
		Run("FlashToggle isOn true", "TorchToggle isOn true");
		Assert.True(cc.FlashOnFlag);
		Assert.Equal(Switch.On, NatCam.Camera.TorchMode);
		Assert.Equal(1, Count("ChangeFlashOnStatus(1)"));
		Run("FlashToggle isOn false", "TorchToggle isOn false");
		Assert.False(cc.FlashOnFlag);
		Assert.Equal(Switch.Off, NatCam.Camera.TorchMode);
		Assert.Equal(1, Count("ChangeFlashOnStatus(0)"));
	}

	[Fact]
	public void CameraLoaded_ReportedToNative()
	{
		// No command runs here; the loading status call comes from start-up alone.
		Assert.Equal(1, Count("currentActivity.CameraLoadingStatus()"));
	}

	[Fact]
	public void PreviewWindow_SwitchAndTrackingIndicator()
	{
		GameObject window = GameObject.Find("PreviewWindowView");
		// The window starts shown and reports 1 once at start; the smaller-window action hides it,
		// reports 0 and logs a statistics event.
		Assert.Equal(1, Count("GetPreviewWindowStatus(1)"));
		Run("ESSetPreviewWindow SetSmallerPreviewWindowAction");
		Assert.False(window.activeSelf);
		Assert.Equal(1, Count("GetPreviewWindowStatus(0)"));
		Assert.Equal(1, Count("SetESDataStatisticsData(9, 0, 0, 0, , previewwindowswitch, , )"));
		// One face shows FaceIcon and reports tracking 1; no face brings NoFaceIcon back and
		// reports 0, each once.
		Run("face 1", "wait 0.2");
		Assert.NotNull(GameObject.Find("FaceIcon"));
		Assert.Null(GameObject.Find("NoFaceIcon"));
		Assert.Equal(1, Count("GetFuTrackingStatus(1)"));
		Run("face 0", "wait 0.2");
		Assert.NotNull(GameObject.Find("NoFaceIcon"));
		Assert.Equal(1, Count("GetFuTrackingStatus(0)"));
	}

	[Fact]
	public void PreviewWindow_ChoiceRestoredAtStart_NoPermissionHint()
	{
		// The toggle's off state is expected to last over Restart, which hides the window at
		// start-up and logs it as previewwindowappstartup.
		Run("PreviewWindowToggle isOn false");
		Restart();
		Assert.False(Find<ESSetPreviewWindowBehaviour>("ESSetPreviewWindow").PreviewWindowObj.activeSelf);
		Assert.Equal(1, Count("SetESDataStatisticsData(9, 0, 0, 0, , previewwindowappstartup, , )"));
		// The NoPermission hint follows the permission command after a short wait, shown on false
		// and gone on true.
		Run("permission false", "wait 0.1");
		Assert.NotNull(GameObject.Find("NoPermission"));
		Run("permission true", "wait 0.1");
		Assert.Null(GameObject.Find("NoPermission"));
	}
}
