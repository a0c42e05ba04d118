// Stand-in for the Unity engine: uGUI components (values and events kept, nothing is drawn), UnityEvent and the editor's stored calls, EventSystem.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
		internal static Material defaultMaterial;

		// As in Unity, a graphic with no material of its own shares the one default UI material.
		public Material material { get { return defaultMaterial ?? (defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" }); } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		string content = "";

		public string text { get { return content; } set { content = value ?? ""; } }
		public float preferredWidth { get { return content.Length * 7f; } }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick { get; } = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		bool on;

		public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

		public bool isOn
		{
			get { return on; }
			set
			{
				if (on != value)
				{
					on = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public class Slider : Selectable
	{
		float current, min, max = 1f;

		public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
		public float minValue { get { return min; } set { min = value; this.value = current; } }
		public float maxValue { get { return max; } set { max = value; this.value = current; } }

		public float value
		{
			get { return current; }
			set
			{
				float clamped = Mathf.Clamp(value, min, max);
				if (current != clamped)
				{
					current = clamped;
					onValueChanged.Invoke(clamped);
				}
			}
		}
	}

	public class CanvasScaler : UIBehaviour
	{
		public float matchWidthOrHeight { get; set; }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; } = new EventSystem();

		public bool IsPointerOverGameObject(int pointerId)
		{
			return EngineHost.PointerOverUI;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	// The calls the editor stores (a target and its method without argument) run before the listeners added
	// in code; Instantiate remaps a target inside the copied object to its copy, as any stored reference.
	[System.Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Object> targets = new List<Object>();
		internal readonly List<string> methods = new List<string>();

		protected void InvokeStored()
		{
			for (int i = 0; i < targets.Count; i++)
			{
				EngineHost.Invoke((Component)targets[i], EngineHost.FindMethod(targets[i].GetType(), methods[i], 0), null);
			}
		}
	}

	[System.Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void Invoke() { InvokeStored(); }
	}

	[System.Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			InvokeStored();
			foreach (UnityAction<T0> call in calls.ToArray())
			{
				call(arg0);
			}
		}
	}
}

namespace UnityEditor.Events
{
	// The editor's inspector wiring of a UI event to a method without argument (a stored call).
	public static class UnityEventTools
	{
		public static void AddVoidPersistentListener(UnityEngine.Events.UnityEventBase unityEvent, UnityEngine.Events.UnityAction call)
		{
			unityEvent.targets.Add((UnityEngine.Object)call.Target);
			unityEvent.methods.Add(call.Method.Name);
		}
	}
}
