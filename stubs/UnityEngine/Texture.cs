// Stand-in for the Unity engine: textures, render textures and sprites (pixels kept in memory, nothing is drawn).
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3 }
	public enum RenderTextureFormat { ARGB32 = 0 }

	public class Texture : Object
	{
		static int handles;
		IntPtr handle;
		internal byte[] pixels;

		public int width { get; internal set; }
		public int height { get; internal set; }

		/// <summary>
		/// This stub hands out a counter value per texture, not a graphics-API handle as Unity
		/// does.
		/// </summary>
		public IntPtr GetNativeTexturePtr()
		{
			if (handle == IntPtr.Zero)
			{
				handle = (IntPtr)(++handles);
			}
			return handle;
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>
		/// This stub ignores the format and the mip chain, unlike Unity.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		internal static Texture2D Decode(byte[] data, string name)
		{
			Texture2D texture = new Texture2D(2, 2) { name = name };
			texture.LoadImage(data);
			return texture;
		}

		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			width = image.Width;
			height = image.Height;
			pixels = image.Data;
			return true;
		}

		/// <summary>
		/// This stub fills the covered area with opaque black, unlike Unity, which copies it from
		/// the frame buffer.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			if (!EngineHost.Drawing)
			{
				Debug.LogError("ReadPixels was called to read pixels from system frame buffer, while not inside drawing frame.");
				return;
			}
			pixels = pixels ?? new byte[width * height * 4];
			for (int y = Math.Max(destY, 0); y < Math.Min(destY + (int)source.height, height); y++)
			{
				for (int x = Math.Max(destX, 0); x < Math.Min(destX + (int)source.width, width); x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
					pixels[i + 3] = 255;
				}
			}
		}

		public void Apply() { }

		public void Compress(bool highQuality) { }

		public byte[] EncodeToJPG()
		{
			MemoryStream stream = new MemoryStream();
			new ImageWriter().WriteJpg(pixels ?? new byte[width * height * 4], width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream, 75);
			return stream.ToArray();
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			return new RenderTexture(width, height, depthBuffer);
		}

		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}
}
