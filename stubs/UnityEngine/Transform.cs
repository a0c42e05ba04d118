// Stand-in for the Unity engine: Transform and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return parentT is null ? localPosition : parentT.ToWorld(localPosition); }
			set { localPosition = parentT is null ? value : parentT.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		/// <summary>
		/// Internal in this stub, though public in Unity.
		/// </summary>
		internal Vector3 lossyScale { get { return parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		internal Vector3 ToWorld(Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT is null ? p : parentT.ToWorld(p);
		}

		internal Vector3 ToLocal(Vector3 p)
		{
			p = Quaternion.Inverse(localRotation) * ((parentT is null ? p : parentT.ToLocal(p)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public Transform parent { get { return parentT; } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			bool was = gameObject.activeInHierarchy;
			parentT?.children.Remove(this);
			parentT = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
			if (parent != null && parent.gameObject.isAsset)
				foreach (Transform t in GetComponentsInChildren<Transform>(true))
					t.gameObject.isAsset = true;
			EngineHost.ActiveChanged(gameObject, was);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
				if ((t = t.children.Find(c => c.gameObject.name == part)) is null)
					return null;
			return t;
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal Transform Become(Transform t)
		{
			t.go = go;
			go.components[0] = t;
			EngineHost.Components.Add(t);
			EngineHost.Components.Remove(this);
			t.localPosition = localPosition;
			t.localRotation = localRotation;
			t.localScale = localScale;
			t.parentT = parentT;
			if (parentT != null)
				parentT.children[parentT.children.IndexOf(this)] = t;
			foreach (Transform c in children)
			{
				c.parentT = t;
				t.children.Add(c);
			}
			return t;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }

		/// <summary>
		/// Here this is simply the local position, unlike Unity, where it is measured from the
		/// anchors and depends on the pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
