/*
 * Scene tests of the remaining behaviours: the gyro and touch cameras, effect loading, screen
 * fitting, the status and navigation bars, the performance report, dynamic bone colliders, the
 * debug loading buttons and the coroutine singletons. Each test drives the player through Run
 * commands and then reads transforms, components or the captured Output text. Restart with a
 * screen command reloads the player at another resolution. Field reads private state by reflection
 * when no public member exposes it.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BehaviourTests : PlayerTest
{
	static Transform At(string name)
	{
		// GameObject.Find returns null for a missing name, so a wrong name throws
		// NullReferenceException here instead of failing an assertion.
		return GameObject.Find(name).transform;
	}

	static object Field(object target, string name)
	{
		// These flags find private fields declared on the runtime type. A missing name makes
		// GetField return null, and the GetValue call then throws.
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	[Fact]
	public void GyroTurnsViewMonkeyEffectHoldsItUntilCleared()
	{
		Transform cam = At("GyroCamera");
		Run("gyro 0.2 0.1 0 0.97", "wait 0.2", "gyro 0.3 0.4 0 0.87", "wait 0.2");
		Assert.Equal("(355.0, 9.0, 0.0)", cam.eulerAngles.ToString());
		// While the monkey effect is shown, the gyro controller is switched off, so the view stays
		// put.
		Run("LoadEffect StartEffectThread effect/monkey_mac", "wait 0.5");
		Assert.False(Find<GyroController>("GyroCamera").enabled);
		// The effect sits at five times the camera's forward vector. The two positions are
		// compared as their printed strings.
		Assert.Equal((cam.forward * 5f).ToString(), At("monkey_mac(Clone)").position.ToString());
		Run("LoadEffect StopEffectCor 0", "wait 0.1");
		Assert.True(Find<GyroController>("GyroCamera").enabled);
	}

	[Fact]
	public void MonkeyEffectShownAgainStaysInFrontOfTheGyro()
	{
		Run("LoadEffect StartEffectThread effect/monkey_mac", "wait 0.5");
		GameObject monkey = At("monkey_mac(Clone)").gameObject;
		// Turning the effect off and on again must place it in front of the gyro camera once more.
		monkey.SetActive(false);
		monkey.SetActive(true);
		Assert.Equal((At("GyroCamera").forward * 5f).ToString(), monkey.transform.position.ToString());
	}

	[Fact]
	public void BowknotTiltsWithGyroInRearViewAndSettlesBack()
	{
		Run("LoadEffect StartEffectThread effect/conan_mac", "wait 0.5", "CameraController CameraChangeButton", "wait 2", "gyro 0.1 0.1 0 0.99", "gyro 0.2 0.3 0 0.93");
		Transform bowknot = At("Bowknot");
		// In the rear view the gyro readings tilt the bowknot away from forward by 0.3 to 1.
		// Within 3 seconds it settles back to within 0.01.
		Assert.InRange((bowknot.forward - Vector3.forward).magnitude, 0.3f, 1f);
		Run("wait 3");
		Assert.InRange((bowknot.forward - Vector3.forward).magnitude, 0f, 0.01f);
	}

	[Fact]
	public void TouchMovesTurnsScalesAndOrbits()
	{
		Transform model = At("TouchModel");
		TouchControlBehaviour orbit = Find<TouchControlBehaviour>("TouchCamera");
		Run("touch 500,800", "touch 600,800");
		// A 100-pixel drag turns the model to 310 degrees, that is -50, and orbits the camera by
		// 50 degrees.
		Assert.Equal(310f, model.eulerAngles.y, 2);
		Assert.Equal(5f, model.position.z, 3);
		Assert.True(model.position.x > 0f && model.position.y > 0f);
		Assert.Equal(50f, orbit.XCameraPos, 3);
		Run("touch 400,800 600,800", "touch 300,800 700,800");
		Assert.Equal("(3.0, 3.0, 3.0)", model.localScale.ToString());
		// The second finger's first frame only sets the baseline; the spread that follows zooms in one step.
		Assert.Equal(9.5f, orbit.Distance);
		// The camera sits 9.5 behind the model, along the orbit's 50-degree yaw.
		Assert.Equal((model.position + Quaternion.Euler(0f, 50f, 0f) * new Vector3(0f, 0f, -9.5f)).ToString(), orbit.transform.position.ToString());
		Run("release", "wait 3");
		// After the fingers lift, the model turns back to about 0 degrees within 3 seconds.
		Assert.InRange(model.eulerAngles.y, 0f, 1f);
	}

	[Fact]
	public void ScreenFittingAndUIMotion()
	{
		Vector3 start = At("Orbit").position;
		Run("wait 1");
		Assert.Equal(3f, At("Orbit").position.magnitude, 3);
		// The orbiting object keeps a radius of 3 and covers an arc of about 0.53 in the first
		// second.
		Assert.InRange((At("Orbit").position - start).magnitude, 0.52f, 0.55f);
		Assert.InRange(Find<MeshRenderer>("CircuitTextureScroll").material.mainTextureOffset.y, -0.99f, -0.01f);
		Assert.True(Find<Animator>("MainMenu").GetBool("Open"));
		Assert.Contains("移动完毕事件\n褪色完毕事件", Output.ToString());
		// A 3:4 screen rescales the camera view and the background image. The taller 1080x2400
		// screen switches the canvas to match height, lowers the main menu and moves the preview
		// window left.
		Restart("screen 1536 2048");
		Assert.Equal("(0.9, 1.0, 1.5)", At("CameraView").localScale.ToString());
		Assert.Equal("(270.0, 360.0)", Find<RectTransform>("FitBGImage").sizeDelta.ToString());
		Restart("screen 1080 2400");
		Assert.Equal(1f, Find<CanvasScaler>("Canvas").matchWidthOrHeight);
		Assert.Equal(-20f, At("MainMenu").localPosition.y);
		Assert.True(At("PreviewWindowView").position.x < 0f);
	}

	[Fact]
	public void MaskFadeFadesItsImageNotTheSharedUIMaterial()
	{
		Run("wait 1");
		// Graphic.material is the one shared default material, so its alpha staying at 1 shows the
		// fade did not write to it.
		Assert.Equal(1f, Find<Image>("MainMenu").material.color.a);
		Assert.Equal(0f, Find<Image>("UIMain/Image").color.a);
	}

	[Fact]
	public void BarModesFromNativeAndHalfResolution()
	{
		Assert.Equal(540, Screen.width);
		int from = Output.ToString().Length;
		Run("StatusBar ShowStatusBarMode 3", "StatusBar ShowNavigationBarMode 1", "StatusBar ShowStatusBarMode 9", "SetFullScreen SetScreenResolution");
		string[] ui = Output.ToString().Substring(from).Split('\n').Where(l => l.Contains("setSystemUiVisibility")).ToArray();
		// Only two of the three bar calls reach setSystemUiVisibility, and the second must carry
		// 1796.
		Assert.Equal(2, ui.Length);
		Assert.Contains("setSystemUiVisibility(1796)", ui[1]);
		// Setting the resolution halves the 540x960 screen.
		Assert.Equal(270, Screen.width);
		Assert.Equal(480, Screen.height);
		// On the other device model the width stays halved, and full screen is turned off.
		Run("device ONEPLUS A6000", "SetFullScreen SetScreenResolution");
		Assert.Equal(270, Screen.width);
		Assert.False(Screen.fullScreen);
	}

	[Fact]
	public void PerformanceOverlayAndReportFile()
	{
		Run("wait 61");
		Assert.StartsWith(" FPS: 30\r\n CPU: 0\r\n MEM: ", Find<Text>("PerformanceReport").text);
		string[] report = File.ReadAllLines(Assert.Single(Directory.GetFiles(Persistent, "PerformanceReport*.txt")));
		// 61 seconds give exactly 300 report lines, each starting with fps 30 and cpu 0.
		Assert.Equal(300, report.Length);
		Assert.All(report, l => Assert.StartsWith("30\t0\t", l));
		FPSBehaviour fps = Find<FPSBehaviour>("FPS");
		Assert.Equal(30f, (float)Field(fps, "_fps"), 0);
		Assert.False((bool)Field(fps, "_isCheck"));
		// Dropping the frame rate to 4 turns _isCheck on, which it stayed off at 30 fps.
		Run("fps 4", "wait 1");
		Assert.True((bool)Field(fps, "_isCheck"));
	}

	[Fact]
	public void DynamicBoneCollidersFoundAtStart()
	{
		Run("face 2", "wait 0.1");
		// Each hair finds its own head as its single collider.
		Assert.Same(At("Head0"), Find<ESAddDymicBoneCollider>("Hair0").Colliders.Single());
		Assert.Same(At("Head1"), Find<ESAddDymicBoneCollider>("Hair1").Colliders.Single());
	}

	[Fact]
	public void DebugButtonsLoadTextureAndAnimation()
	{
		// The buttons are clicked by their label text.
		Run("click 获取texture", "click 获取测试动画", "wait 0.2");
		Assert.Equal("t_girl_body_02", Find<SkinnedMeshRenderer>("LoadTexturesAssetbundle").materials[0].mainTexture.name);
		Animation body = Find<Animation>("LoadTexturesAssetbundle");
		Assert.Equal("dalvirex_01_idle", body.clip.name);
		Assert.True(body.isPlaying);
		Assert.True(Find<Animation>("Leg").isPlaying);
	}

	[Fact]
	public void DebugButtonsLoadAgainOnASecondPress()
	{
		Run("click 获取texture", "click 获取测试动画", "wait 0.2", "click 获取texture", "click 获取测试动画", "wait 0.2");
		// A second press must load again rather than reuse the first result, so each log line
		// appears twice.
		Assert.Equal(2, Count("t_girl_body_02 (UnityEngine.Texture2D)"));
		Assert.Equal(2, Count("anim:dalvirex_01_idle"));
	}

	[Fact]
	public void CoroutineHelpersRunOnTheSceneSingletons()
	{
		int ticks = 0;
		// Counts once per resumption, so ticks is the number of frames the routine has run.
		IEnumerator Count()
		{
			while (true)
			{
				ticks++;
				yield return null;
			}
		}
		IEnumerator routine = Count();
		Assert.Same(Find<BrivenexCoroutine>("BrivenexCoroutine"), BrivenexCoroutine.Instance);
		BrivenexCoroutine.StartIE(routine);
		Run("wait 0.1");
		BrivenexCoroutine.StopIE(routine);
		int stopped = ticks;
		// Once the routine is stopped, two more waits must add nothing.
		Run("wait 0.1", "wait 0");
		Assert.Equal(5, stopped);
		Assert.Equal(stopped, ticks);
		// A second instance removes itself within a frame, so only one singleton remains.
		new GameObject("Duplicate").AddComponent<BrivenexCoroutine>();
		Run("wait 0");
		Assert.Null(GameObject.Find("Duplicate"));
		routine = Count();
		CoroutineProvider.Instance().StartCoroutine(routine);
		Run("wait 0.1");
		// This stop works only if Instance() is the component on FilterCoroutine. The tick count
		// then grows by the same 5.
		Find<CoroutineProvider>("FilterCoroutine").StopCoroutine(routine);
		Run("wait 0.1");
		Assert.Equal(2 * stopped, ticks);
	}
}
