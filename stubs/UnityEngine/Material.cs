// Stand-in for the Unity engine: shaders, materials (property values kept) and Graphics (copies pixels, draws nothing).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Every name gives a new shader here, unlike Unity, where Shader.Find gives null for a
			// shader it cannot find.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values;
		internal Renderer owner;

		public Material(Shader shader)
		{
			this.shader = shader;
			values = new Dictionary<string, object>();
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			values = new Dictionary<string, object>(source.values);
		}

		public Shader shader { get; set; }
		public Color color { get { return values.TryGetValue("_Color", out object v) ? (Color)v : Color.white; } set { values["_Color"] = value; } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return values.TryGetValue("_MainTex_ST", out object v) ? (Vector2)v : Vector2.zero; } set { values["_MainTex_ST"] = value; } }

		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { return values.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetTexture(string name, Texture value) { values[name] = value; }
		public Texture GetTexture(string name) { return values.TryGetValue(name, out object v) ? (Texture)v : null; }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
			if (source.pixels == null || (source.width == dest.width && source.height == dest.height))
			{
				dest.pixels = (byte[])source.pixels?.Clone();
				return;
			}
			byte[] pixels = new byte[dest.width * dest.height * 4];
			for (int y = 0; y < dest.height; y++)
			{
				for (int x = 0; x < dest.width; x++)
				{
					Buffer.BlockCopy(source.pixels, (y * source.height / dest.height * source.width + x * source.width / dest.width) * 4, pixels, (y * dest.width + x) * 4, 4);
				}
			}
			dest.pixels = pixels;
		}

		/// <summary>
		/// The body is empty, so no target is bound here; in Unity this sets the active render
		/// target.
		/// </summary>
		public static void SetRenderTarget(RenderTexture rt) { }
	}
}
