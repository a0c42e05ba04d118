// Stand-in for the Unity engine: the host-facing side (player loop, object registry, scenes, host input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FrameTime = 1f / 30f;
		public static string PersistentDataPath;
		public static string StreamingAssetsPath;
		public static bool CameraAuthorized = true;
		public static string DeviceModel = "";
		public static bool PointerOverUI;
		internal static Action RenderStep;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Component> Components = new List<Component>();
		internal static readonly List<Object> Pending = new List<Object>();
		internal static readonly List<Coroutine> Routines = new List<Coroutine>();
		internal static readonly List<Timer> Timers = new List<Timer>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly List<string> clicks = new List<string>();
		static bool inFrame;
		internal static bool Drawing;
		static string nextScene;

		public static void Frame()
		{
			inFrame = true;
			Time.Advance();
			Input.Advance();
			foreach (Component c in Components.ToArray())
				if (!c.started && c.Running && c.awoken)
				{
					c.started = true;
					Call(c, "Start");
				}
			// FixedUpdate runs exactly once per frame here, on the frame's own delta, whereas
			// Unity runs it zero or more times per frame on a fixed timestep.
			Phase("FixedUpdate");
			Phase("Update");
			Resume(false);
			foreach (Timer t in Timers.ToArray())
				if (Time.Now >= t.at && !t.owner.destroyed && Timers.Contains(t))
				{
					if (t.rate < 0f)
						Timers.Remove(t);
					t.at += t.rate;
					Invoke(t.owner, t.method, null);
				}
			foreach (Component c in Components.ToArray())
				if (c.Running)
					c.EngineFrame();
			Phase("LateUpdate");
			Drawing = true;
			RenderStep?.Invoke();
			Resume(true);
			Drawing = false;
			// OnGUI runs here after the WaitForEndOfFrame coroutines, whereas Unity calls OnGUI
			// during rendering, before those coroutines resume.
			Phase("OnGUI");
			// Destroyed objects are removed only after OnGUI at the end of the frame; Unity
			// removes them after the Update loop and before rendering, so LateUpdate and rendering
			// here can still see them.
			while (Pending.Count > 0)
			{
				Object[] list = Pending.ToArray();
				Pending.Clear();
				foreach (Object o in list)
					Kill(o);
			}
			Components.RemoveAll(c => c.destroyed);
			Objects.RemoveAll(g => g.destroyed);
			Timers.RemoveAll(t => t.owner.destroyed);
			Routines.RemoveAll(r => r.done);
			inFrame = false;
			if (nextScene != null)
				Load();
		}

		public static void Wait(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0; n--)
				Frame();
		}

		public static void Reset()
		{
			foreach (GameObject g in Objects.ToArray())
				if (g.transform.parent is null)
					Kill(g);
			Objects.Clear();
			Components.Clear();
			Pending.Clear();
			Routines.Clear();
			Timers.Clear();
			prefabs.Clear();
			scenes.Clear();
			clicks.Clear();
			AssetBundle.Loaded.Clear();
			nextScene = null;
			Time.Reset();
			Input.Reset();
			AudioListener.Reset();
			UI.Graphic.defaultMaterial = null;
			PlayerPrefs.prefs = null;
			FrameTime = 1f / 30f;
			PersistentDataPath = StreamingAssetsPath = null;
			CameraAuthorized = true;
			DeviceModel = "";
			PointerOverUI = false;
			SetScreen(1080, 1920);
		}

		public static GameObject CreatePrefab(string name)
		{
			GameObject g = new GameObject(name);
			g.isAsset = true;
			prefabs[name] = g;
			return g;
		}

		internal static GameObject FindPrefab(string name) { return prefabs.GetValueOrDefault(name); }
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void SetScreen(int width, int height) { Screen.SetResolution(width, height, true); }
		public static void SetTouches(params Vector2[] positions) { Input.held = positions.Length > 0 ? (Vector2[])positions.Clone() : null; }
		public static void ReleaseTouches() { Input.held = null; }
		public static void SetGyro(Quaternion attitude) { Input.gyro.attitude = attitude; }
		public static void Click(string label) { clicks.Add(label); }
		internal static bool ConsumeClick(string label) { return clicks.Remove(label); }

		internal static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			else
			{
				nextScene = name;
				if (!inFrame)
					Load();
			}
		}

		static void Load()
		{
			string name = nextScene;
			nextScene = null;
			foreach (GameObject g in Objects.ToArray())
				if (!g.isAsset && !g.persistent && g.transform.parent is null)
					Kill(g);
			scenes[name]();
		}

		static void Phase(string method)
		{
			foreach (Component c in Components.ToArray())
				if (c.started && c.Running)
					Call(c, method);
		}

		internal static void Call(Component c, string method)
		{
			MethodInfo m = c is MonoBehaviour ? FindMethod(c.GetType(), method, 0) : null;
			// Any message method that returns IEnumerator is started as a coroutine, Update and
			// LateUpdate included; Unity does this for Start and certain event messages but
			// refuses a coroutine Update.
			if (m != null && Invoke(c, m, null) is IEnumerator e)
				((MonoBehaviour)c).StartCoroutine(e);
		}

		internal static object Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			if (!methods.TryGetValue((type, name, args), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
					m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
				methods[(type, name, args)] = m;
			}
			return m;
		}

		internal static void ActiveChanged(GameObject g, bool was)
		{
			if (g.isAsset || g.destroyed || g.activeInHierarchy == was)
				return;
			foreach (Component c in g.components.ToArray())
				if (was)
				{
					c.Disable();
					StopRoutines(c, null);
				}
				else
					c.Wake();
			foreach (Transform t in g.transform.children.ToArray())
				if (t.gameObject.activeSelf)
					ActiveChanged(t.gameObject, was);
		}

		internal static void Kill(Object o)
		{
			if (o is null || o.destroyed || o is Transform)
				return;
			if (o is GameObject g)
			{
				Tear(g);
				g.transform.parentT?.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				c.Disable();
				StopRoutines(c, null);
				if (c.awoken)
					Call(c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
				o.destroyed = true;
		}

		static void Tear(GameObject g)
		{
			foreach (Component c in g.components.ToArray())
			{
				c.Disable();
				StopRoutines(c, null);
			}
			foreach (Component c in g.components.ToArray())
				if (c.awoken)
					Call(c, "OnDestroy");
			foreach (Transform t in g.transform.children.ToArray())
				Tear(t.gameObject);
			foreach (Component c in g.components)
				c.destroyed = true;
			g.destroyed = true;
		}

		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(src, map);
			// Every instance field of each component is copied, including private and
			// non-serialized fields, whereas Unity's Instantiate copies only serialized fields and
			// leaves the rest at their defaults.
			foreach (KeyValuePair<object, object> p in map.ToArray())
				if (p.Key is Component c && !(c is Transform))
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
							f.SetValue(p.Value, CopyValue(f.GetValue(c), map));
			copy.name = src.name + "(Clone)";
			Transform tr = copy.transform;
			if (parent != null)
				tr.SetParent(parent, false);
			if (parent is null || !parent.gameObject.isAsset)
				foreach (Transform t in tr.GetComponentsInChildren<Transform>(true))
					t.gameObject.isAsset = false;
			if (placed)
			{
				tr.position = position;
				tr.rotation = rotation;
			}
			else if (parent is null)
			{
				tr.localPosition = src.transform.position;
				tr.localRotation = src.transform.rotation;
			}
			if (copy.Live)
				ActiveChanged(copy, false);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.isAsset = true;
			Transform s = src.transform, t = s is RectTransform r ? g.transform.Become(new RectTransform { sizeDelta = r.sizeDelta }) : g.transform;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			g.tag = src.tag;
			g.SetActive(src.activeSelf);
			map[src] = g;
			map[s] = t;
			foreach (Component c in src.components.Skip(1))
				if (!c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
				}
			foreach (Transform child in s.children)
				CopyTree(child.gameObject, map).transform.SetParent(t, false);
			return g;
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v is Object || v != null && map.ContainsKey(v))
				return map.GetValueOrDefault(v, v);
			if (v is Array a && a.Rank == 1)
			{
				a = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			Type type = v?.GetType();
			if (v is IList l && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in l)
					n.Add(CopyValue(e, map));
				return n;
			}
			if (v is null || !Serial.IsSerial(type) || type.IsValueType)
				return v;
			object copy = map[v] = Serial.New(type);
			for (Type t = type; t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute)))
						f.SetValue(copy, CopyValue(f.GetValue(v), map));
			return copy;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, method = method };
			Routines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopRoutines(Component owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine co in Routines)
				if (co.owner == (object)owner && (which == null || which(co)))
					co.done = true;
		}

		static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext())
				{
					co.done = true;
					foreach (Coroutine p in Routines.ToArray())
						if (p.wait == co && !p.done)
							Step(p);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				co.done = true;
				return;
			}
			object w = co.routine.Current;
			co.frame = Time.frameCount;
			if (w is WaitForSeconds s)
				co.until = Time.Now + s.seconds;
			if (w is IEnumerator e2)
				w = StartRoutine(co.owner, e2, null);
			co.wait = w;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in Routines.ToArray())
			{
				if (co.owner.destroyed)
					co.done = true;
				if (co.done || (co.wait is WaitForEndOfFrame) != endOfFrame || !endOfFrame && Time.frameCount <= co.frame)
					continue;
				if (co.wait is WaitForSeconds && Time.Now < co.until || co.wait is Coroutine c && !c.done || co.wait is AsyncOperation a && !a.isDone)
					continue;
				Step(co);
			}
		}
	}

	internal sealed class Timer
	{
		internal MonoBehaviour owner;
		internal MethodInfo method;
		internal double at;
		internal float rate;
	}
}
