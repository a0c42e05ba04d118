// Stand-in for the Unity engine: Object, GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// Equals compares references only, so a destroyed object does not equal null here, unlike
		/// Unity, whose Equals treats a destroyed object like null just as == does.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (obj != null)
				EngineHost.Pending.Add(obj);
		}

		public static void DestroyImmediate(Object obj) { EngineHost.Kill(obj); }

		/// <summary>
		/// The target is cast to GameObject, so passing a component throws InvalidCastException
		/// here, unlike Unity, which then keeps that component's game object across loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).persistent = true; }

		public static T Instantiate<T>(T original) where T : Object { return (T)EngineHost.Clone(original, null, false, default, default); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)EngineHost.Clone(original, parent, false, default, default); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)EngineHost.Clone(original, null, true, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static Object[] FindObjectsOfType(Type type)
		{
			IEnumerable<Object> all = type == typeof(GameObject) ? EngineHost.Objects : EngineHost.Components;
			return all.Where(o => type.IsInstanceOfType(o) && !o.destroyed && (o as GameObject ?? ((Component)o).gameObject).Live).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, persistent;
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Attach(new Transform());
			EngineHost.Objects.Add(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, where setting a tag that is not
		/// defined in the project throws.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool Live { get { return !isAsset && !destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			EngineHost.ActiveChanged(this, was);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			EngineHost.Components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null)
					AddComponent(r.m_Type0);
			if (type == typeof(RectTransform))
				return transform as RectTransform ?? transform.Become(new RectTransform());
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Serial.Fill(c, 0);
			if (Live)
				c.Wake();
			return c;
		}

		public T GetComponent<T>() { return Comps<T>(false).FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return Comps<T>(false).ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return Comps<T>(true, includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Comps<T>(true, includeInactive).ToArray(); }

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.gameObject.Comps<T>(false).Any())
					return t.gameObject.GetComponent<T>();
			return default;
		}

		IEnumerable<T> Comps<T>(bool children, bool includeInactive = true)
		{
			if (!includeInactive && !activeInHierarchy)
				yield break;
			foreach (Component c in components.ToArray())
				if (c is T t && !c.destroyed)
					yield return t;
			if (children)
				foreach (Transform child in transform.children.ToArray())
					foreach (T t in child.gameObject.Comps<T>(true, includeInactive))
						yield return t;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed)
						continue;
					var m = EngineHost.FindMethod(c.GetType(), methodName, value != null ? 1 : 0) ?? EngineHost.FindMethod(c.GetType(), methodName, value != null ? 0 : 1);
					if (m == null)
						continue;
					received = true;
					EngineHost.Invoke(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject g in EngineHost.Objects.ToArray())
				if (g.name == path[0] && g.Live)
				{
					Transform t = path.Length > 1 ? g.transform.Find(name.Substring(path[0].Length + 1)) : g.transform;
					if (t != null && t.gameObject.activeInHierarchy)
						return t.gameObject;
				}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return EngineHost.Objects.FirstOrDefault(g => g.tag == tag && g.Live); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, onEnabled;

		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		internal virtual bool IsEnabled { get { return true; } }
		internal bool Running { get { return !destroyed && IsEnabled && go.Live; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }

		internal virtual void EngineFrame() { }

		internal void Wake()
		{
			if (!awoken && go.Live)
			{
				awoken = true;
				EngineHost.Call(this, "Awake");
			}
			if (!onEnabled && IsEnabled && go.Live && !destroyed)
			{
				onEnabled = true;
				EngineHost.Call(this, "OnEnable");
			}
		}

		internal virtual void Disable()
		{
			if (!onEnabled)
				return;
			onEnabled = false;
			EngineHost.Call(this, "OnDisable");
		}
	}

	public class Behaviour : Component
	{
		bool enabledSelf = true;

		internal override bool IsEnabled { get { return enabledSelf; } }

		public bool enabled
		{
			get { return enabledSelf; }
			set
			{
				if (enabledSelf == value)
					return;
				enabledSelf = value;
				if (!go.Live)
					return;
				if (value)
					Wake();
				else
					Disable();
			}
		}
	}
}
