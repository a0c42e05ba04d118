// Stand-in for ApplicationChrome: Android status and navigation bar settings. Setting a bar state
// applies all settings to the activity's window through the Android stand-in.
using UnityEngine;

public static class ApplicationChrome
{
	public enum States { Visible, VisibleOverContent, TranslucentOverContent, Hidden }

	static States statusState, navigationState;

	public static bool dimmed;
	public static uint statusBarColor, navigationBarColor;

	public static States statusBarState
	{
		get { return statusState; }
		set { statusState = value; Apply(); }
	}

	public static States navigationBarState
	{
		get { return navigationState; }
		set { navigationState = value; Apply(); }
	}

	// Android's View.SYSTEM_UI_FLAG_* and WindowManager.LayoutParams.FLAG_TRANSLUCENT_* values.
	static void Apply()
	{
		int ui = dimmed ? 1 : 0, flags = 0;
		if (statusState != States.Visible)
			ui |= 0x100 | 0x400;
		if (statusState == States.Hidden)
			ui |= 0x4;
		if (statusState == States.TranslucentOverContent)
			flags |= 0x4000000;
		if (navigationState != States.Visible)
			ui |= 0x100 | 0x200;
		if (navigationState == States.Hidden)
			ui |= 0x2 | 0x1000;
		if (navigationState == States.TranslucentOverContent)
			flags |= 0x8000000;
		AndroidJavaObject window = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getWindow");
		window.Call("setFlags", flags, 0x4000000 | 0x8000000);
		window.Call("setStatusBarColor", (int)statusBarColor);
		window.Call("setNavigationBarColor", (int)navigationBarColor);
		window.Call<AndroidJavaObject>("getDecorView").Call("setSystemUiVisibility", ui);
	}
}
