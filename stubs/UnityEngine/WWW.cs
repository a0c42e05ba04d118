// Stand-in for the Unity engine: WWW downloads (file:// URLs and plain paths read the file, http(s) through HttpClient; done the next frame).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly string url;
		readonly int frame = Time.frameCount;
		AssetBundle bundle;

		public WWW(string url)
		{
			this.url = url;
			try
			{
				// The constructor blocks until the data is read, unlike Unity, which downloads in
				// the background.
				bytes = url.StartsWith("http://") || url.StartsWith("https://") ? client.GetByteArrayAsync(url).GetAwaiter().GetResult() : File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url);
			}
			catch (Exception e)
			{
				bytes = new byte[0];
				error = e.Message;
			}
		}

		/// <summary>
		/// This stub ignores the version and caches nothing, unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public override bool keepWaiting { get { return !isDone; } }
		public bool isDone { get { return Time.frameCount != frame; } }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		public Texture2D texture { get { return Texture2D.Decode(bytes, ""); } }
		public AssetBundle assetBundle { get { return error == null ? bundle ??= AssetBundle.Parse(text, url) : null; } }

		public AudioClip GetAudioClip()
		{
			return error == null ? AudioClip.FromFile(Path.GetFileNameWithoutExtension(url), bytes) : null;
		}

		public void Dispose() { }
	}
}
