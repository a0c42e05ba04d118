// Stands in for the Unity editor and the native host: the scenes and prefabs as laid out in the editor, built in code, and the host's commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	static readonly List<GameObject> pending = new List<GameObject>();

	public static void Setup(string persistentPath)
	{
		EngineHost.Reset();
		Directory.CreateDirectory(persistentPath);
		EngineHost.PersistentDataPath = persistentPath;
		DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(root.FullName, "Assembly-CSharp.csproj")))
		{
			root = root.Parent;
		}
		EngineHost.StreamingAssetsPath = Path.Combine(root.FullName, "src", "StreamingAssets");
		RegisterAvatarPrefabs();
		RegisterThemePrefabs();
		RegisterShadowPrefab();
		EngineHost.RegisterScene("Boot", BuildBoot);
		EngineHost.RegisterScene("Main", BuildMain);
	}

	public static void Start()
	{
		SceneManager.LoadScene("Boot");
	}

	static void BuildBoot()
	{
		Add<LoadSceneBehaviour>("LoadScene");
		Activate();
	}

	static void BuildMain()
	{
		BuildSystem();
		BuildCamera();
		BuildFace();
		BuildUI();
		BuildSmall();
		BuildAvatarAndMusic();
		BuildShadow();
		Activate();
	}

	static void Activate()
	{
		foreach (GameObject go in pending)
		{
			go.SetActive(true);
		}
		pending.Clear();
	}

	// A new object under parent, or a scene root kept inactive until the scene is wired (so Awake sees
	// the wired fields, as in a loaded scene); a prefab's children are parented to the asset first.
	static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		bool ui = parent != null && parent.transform is RectTransform || components.Any(t => t.IsSubclassOf(typeof(UnityEngine.EventSystems.UIBehaviour)));
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
		}
		else
		{
			go.SetActive(false);
			pending.Add(go);
		}
		foreach (Type t in components)
		{
			go.AddComponent(t);
		}
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent, typeof(T)).GetComponent<T>();
	}

	static void SetField(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	// One line of the host's input (see README); runs a frame after it. False on quit.
	public static bool Command(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length > 0 && w[0] == "quit")
		{
			return false;
		}
		try
		{
			Apply(w, line.Trim());
		}
		catch (Exception e)
		{
			Debug.LogException(e.InnerException ?? e);
		}
		EngineHost.Frame();
		return true;
	}

	static void Apply(string[] w, string line)
	{
		switch (w.Length > 0 ? w[0] : "")
		{
			case "":
				break;
			case "face":
				FaceunityWorker.HostSetFaces(int.Parse(w[1]));
				// A key is face 0's, or names its face: 1:rotation=...
				foreach (string[] kv in w.Skip(2).Select(s => s.Split('=', ':')))
				{
					int face = kv.Length > 2 ? int.Parse(kv[0]) : 0;
					float[] v = Floats(kv[kv.Length - 1]);
					switch (kv[kv.Length - 2])
					{
						case "rotation":
							FaceunityWorker.HostSetRotation(face, new Quaternion(v[0], v[1], v[2], v[3]));
							break;
						case "translation":
							FaceunityWorker.HostSetTranslation(face, new Vector3(v[0], v[1], v[2]));
							break;
						case "pupil":
							FaceunityWorker.HostSetPupil(face, v[0], v[1]);
							break;
						default:
							FaceunityWorker.HostSetCoefficient(face, int.Parse(kv[kv.Length - 2]), v[0]);
							break;
					}
				}
				break;
			case "touch":
				EngineHost.SetTouches(w.Skip(1).Select(Floats).Select(v => new Vector2(v[0], v[1])).ToArray());
				break;
			case "release":
				EngineHost.ReleaseTouches();
				break;
			case "gyro":
				float[] q = Floats(string.Join(",", w.Skip(1)));
				EngineHost.SetGyro(new Quaternion(q[0], q[1], q[2], q[3]));
				break;
			case "tap":
				// The n-th shown row (from 0) of a prefab: its button's click, or its toggle's switch.
				Selectable row = GameObject.FindObjectsOfType<Selectable>().Where(c => c.name == w[1] + "(Clone)").ElementAt(int.Parse(w[2]));
				if (row is Button button)
				{
					button.onClick.Invoke();
				}
				else
				{
					((Toggle)row).isOn = !((Toggle)row).isOn;
				}
				break;
			case "permission":
				EngineHost.CameraAuthorized = bool.Parse(w[1]);
				break;
			case "screen":
				EngineHost.SetScreen(int.Parse(w[1]), int.Parse(w[2]));
				break;
			case "device":
				EngineHost.DeviceModel = line.Substring(6).Trim();
				break;
			case "fps":
				EngineHost.FrameTime = 1f / Floats(w[1])[0];
				break;
			case "click":
				EngineHost.Click(line.Substring(5).Trim());
				break;
			case "wait":
				EngineHost.Wait(Floats(w[1])[0]);
				break;
			default:
				string[] m = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				Send(m[0], m.Length > 1 ? m[1] : "", m.Length > 2 ? m[2] : null);
				break;
		}
	}

	static float[] Floats(string s)
	{
		return s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
	}

	// UnitySendMessage or a UI callback: the named method of whichever component has it, else a
	// settable property (a UI value such as Toggle.isOn), else a public field (an inspector value).
	static void Send(string name, string method, string arg)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Debug.LogError("no object " + name);
			return;
		}
		int n = arg == null ? 0 : 1;
		foreach (Component c in go.GetComponents<Component>())
		{
			foreach (MethodInfo mi in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (mi.Name == method && ps.Length >= n && ps.Skip(n).All(p => p.IsOptional))
				{
					mi.Invoke(c, ps.Select((p, i) => i < n ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray());
					return;
				}
			}
			PropertyInfo pi = c.GetType().GetProperty(method);
			if (n == 1 && pi != null && pi.CanWrite)
			{
				pi.SetValue(c, Convert.ChangeType(arg, pi.PropertyType, CultureInfo.InvariantCulture));
				return;
			}
			FieldInfo fi = c.GetType().GetField(method);
			if (n == 1 && fi != null)
			{
				fi.SetValue(c, Convert.ChangeType(arg, fi.FieldType, CultureInfo.InvariantCulture));
				return;
			}
		}
		Debug.LogError("no method " + method + " on " + name);
	}
}
