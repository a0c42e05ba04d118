// Stand-in for the Unity engine: asset bundles in the stand-in's text format, and Resources.
// A bundle lists one asset a line, "<name> <kind> [argument]": GameObject (the prefab registered under the
// argument, else under the name), Texture2D / AudioClip (the file named by the argument, beside the bundle),
// AnimationClip (the argument is its length in seconds). As in Unity, a bundle file already loaded and not yet
// unloaded can't be loaded again: that load gives null and logs an error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		readonly List<string> names = new List<string>();
		readonly List<Object> assets = new List<Object>();
		internal static readonly HashSet<string> Loaded = new HashSet<string>();
		string file;

		internal static AssetBundle Parse(string text, string location)
		{
			string file = location.StartsWith("file://") ? location.Substring(7) : location;
			if (!Loaded.Add(file))
			{
				Debug.LogError("The AssetBundle '" + location + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			AssetBundle bundle = new AssetBundle { file = file };
			string folder = location.Substring(0, location.LastIndexOf('/') + 1);
			foreach (string line in text.Split('\n'))
			{
				string[] f = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				if (f.Length < 2)
				{
					continue;
				}
				string argument = f.Length > 2 ? f[2] : null;
				bundle.names.Add(f[0]);
				bundle.assets.Add(f[1] switch
				{
					"GameObject" => EngineHost.FindPrefab(argument ?? f[0]),
					"Texture2D" => Texture2D.Decode(new WWW(folder + argument).bytes, f[0]),
					"AudioClip" => AudioClip.FromFile(f[0], new WWW(folder + argument).bytes),
					"AnimationClip" => new AnimationClip { name = f[0], length = float.Parse(argument, CultureInfo.InvariantCulture) },
					_ => null
				});
			}
			return bundle;
		}

		public static AssetBundle LoadFromFile(string path)
		{
			return new WWW(path).assetBundle;
		}

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
		}

		public string[] GetAllAssetNames()
		{
			return names.ToArray();
		}

		public Object LoadAsset(string name)
		{
			return LoadAsset(name, typeof(Object));
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return (T)LoadAsset(name, typeof(T));
		}

		public Object LoadAsset(string name, Type type)
		{
			for (int i = 0; i < names.Count; i++)
			{
				if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(assets[i]))
				{
					return assets[i];
				}
			}
			return null;
		}

		public Object[] LoadAllAssets()
		{
			return assets.FindAll(a => a != null).ToArray();
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			return new AssetBundleRequest { asset = LoadAsset(name, type) };
		}

		public AssetBundleRequest LoadAssetAsync<T>(string name)
		{
			return LoadAssetAsync(name, typeof(T));
		}

		public AssetBundleRequest LoadAllAssetsAsync()
		{
			return new AssetBundleRequest { allAssets = LoadAllAssets() };
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			Loaded.Remove(file);
			file = null;
			names.Clear();
			assets.Clear();
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
		public Object[] allAssets { get; internal set; }
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(EngineHost.StreamingAssetsPath, "..", "Resources", path) + ".png";
			if (File.Exists(file))
			{
				return Texture2D.Decode(File.ReadAllBytes(file), Path.GetFileName(path));
			}
			return EngineHost.FindPrefab(path) ?? EngineHost.FindPrefab(Path.GetFileName(path));
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}
