// Stand-in for the Unity engine: renderers, meshes with blend shapes and the other scene components the scripts touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] shared = new Material[0];

		/// <summary>
		/// This stub gives a zero-size box at the transform's position, unlike Unity, which gives
		/// the world bounds of the drawn mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds { center = transform.position }; } }

		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])value.Clone(); } }
		public Material sharedMaterial { get { return shared.Length > 0 ? shared[0] : null; } set { shared = new[] { value }; } }

		public Material[] materials
		{
			get
			{
				Material[] own = new Material[shared.Length];
				for (int i = 0; i < own.Length; i++)
				{
					own[i] = shared[i] == null || shared[i].owner == this ? shared[i] : new Material(shared[i]) { name = shared[i].name + " (Instance)", owner = this };
				}
				shared = own;
				return (Material[])own.Clone();
			}
		}

		public Material material { get { return shared.Length > 0 ? materials[0] : null; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		float[] weights = new float[0];

		public Mesh sharedMesh { get; set; }

		public float GetBlendShapeWeight(int index)
		{
			return index < weights.Length ? weights[index] : 0f;
		}

		public void SetBlendShapeWeight(int index, float value)
		{
			if (index >= weights.Length)
			{
				System.Array.Resize(ref weights, index + 1);
			}
			weights[index] = value;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public sealed class Mesh : Object
	{
		readonly List<string> shapes = new List<string>();

		public int blendShapeCount { get { return shapes.Count; } }

		/// <summary>
		/// This stub keeps only the shape name and drops the weight and deltas, unlike Unity, which
		/// stores the frame.
		/// </summary>
		public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
		{
			if (!shapes.Contains(shapeName))
			{
				shapes.Add(shapeName);
			}
		}
	}

	public sealed class ParticleSystem : Component { }

	public sealed class Rigidbody : Component
	{
		public bool freezeRotation { get; set; }
	}
}
