// Stand-in for the Unity engine: Time, Screen, Application, SystemInfo, Debug, Random and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal static double Now;
		static double real;

		public static float time { get { return (float)Now; } }
		public static float deltaTime { get { return EngineHost.FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Advance()
		{
			frameCount++;
			Now += deltaTime;
			real += unscaledDeltaTime;
		}

		internal static void Reset()
		{
			Now = real = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1080;
		public static int height { get; private set; } = 1920;
		public static bool fullScreen { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum UserAuthorization
	{
		WebCam = 1
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string persistentDataPath { get { return EngineHost.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }
		/// <summary>
		/// This is always reported as a local network, whereas Unity reports the device's actual
		/// connection, including NotReachable.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation(); }
		public static bool HasUserAuthorization(UserAuthorization mode) { return EngineHost.CameraAuthorized; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return EngineHost.DeviceModel; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogError(object message) { Console.WriteLine("Error: " + (message ?? "Null")); }

		public static void LogException(Exception e)
		{
			LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
		/// <summary>
		/// NextDouble never returns 1, so max itself is never produced, unlike Unity's float Range,
		/// which includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;
		static string file;

		static Dictionary<string, string> Prefs
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath ?? "", "PlayerPrefs.json");
				if (prefs == null || file != path)
				{
					file = path;
					prefs = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static string GetString(string key) { return Prefs.GetValueOrDefault(key, ""); }

		public static void SetString(string key, string value)
		{
			Prefs[key] = value;
			// Each SetString writes the whole file at once, whereas Unity keeps changes in memory
			// until Save is called or the application quits.
			File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
		}
	}
}
