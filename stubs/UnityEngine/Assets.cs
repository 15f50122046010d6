// Stands in for the Unity engine's assets: Resources, TextAsset, AssetBundle (the stand-in's own
// format, a zip of the pack's files) and the asynchronous loads. Prefabs are engine data that is
// not written: a GameObject asset is a blank placeholder (see Placeholders).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
		}

		public string text { get { return AssetFiles.DecodeText(m_Bytes); } }

		public override string ToString() { return text; }
	}

	public class AsyncOperation : YieldInstruction, IYieldPending
	{
		internal bool m_Done = true;

		public bool isDone { get { return m_Done; } }

		bool IYieldPending.IsDone { get { return m_Done; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		internal Object m_Asset;

		public Object asset { get { return m_Asset; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		// A text asset comes from 002_Oblefen/Resources/<path>.xml|.txt|...; a GameObject or other
		// engine asset, which is not written, comes as a blank placeholder named after it.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object found;
			if (s_Loaded.TryGetValue(key, out found) && found != null) return found;
			string full = AssetFiles.InResources(path);
			string file = AssetFiles.FindText(full);
			if (file != null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				found = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			else
				found = Placeholders.CreateAsset(AssetFiles.AssetName(path), systemTypeInstance, AssetFiles.ReadPrefab(full));
			if (found != null) s_Loaded[key] = found;
			return found;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			List<string> dead = new List<string>();
			foreach (KeyValuePair<string, Object> pair in s_Loaded)
				if (pair.Value == null) dead.Add(pair.Key);
			foreach (string key in dead) s_Loaded.Remove(key);
			return new AsyncOperation();
		}
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, byte[]> m_Entries = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, string> m_FileNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Object> m_Loaded = new Dictionary<string, Object>();

		// A zip whose entries are the assets, each named by its file name without extension.
		internal static AssetBundle FromZip(byte[] data, string name)
		{
			AssetBundle bundle = new AssetBundle();
			bundle.name = name;
			using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
			{
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					if (entry.FullName.EndsWith("/")) continue;
					using (Stream s = entry.Open())
					using (MemoryStream ms = new MemoryStream())
					{
						s.CopyTo(ms);
						string asset = AssetFiles.AssetName(entry.FullName);
						bundle.m_Entries[asset] = ms.ToArray();
						bundle.m_FileNames[asset] = entry.Name;
					}
				}
			}
			return bundle;
		}

		AssetBundle() { }

		// The asset of that name (a path and an extension are allowed, as the engine allows them).
		public Object LoadAsset(string name, Type type)
		{
			if (m_Destroyed) return null;
			string asset = AssetFiles.AssetName(name);
			string key = type.FullName + ":" + asset;
			Object found;
			if (m_Loaded.TryGetValue(key, out found) && found != null) return found;
			found = Make(asset, type);
			if (found != null) m_Loaded[key] = found;
			return found;
		}

		Object Make(string asset, Type type)
		{
			byte[] data;
			bool has = m_Entries.TryGetValue(asset, out data);
			if (has && AssetFiles.IsText(m_FileNames[asset]) && type.IsAssignableFrom(typeof(TextAsset)))
				return new TextAsset(asset, data);
			if (type == typeof(TextAsset)) return null;
			if (!has && !typeof(GameObject).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type)) return null;
			return Placeholders.CreateAsset(asset, type);
		}

		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest request = new AssetBundleRequest();
			request.m_Asset = LoadAsset(name, type);
			return request;
		}

		// Every entry: text files as TextAssets, the rest as blank placeholders.
		public Object[] LoadAllAssets()
		{
			List<Object> all = new List<Object>();
			foreach (KeyValuePair<string, string> entry in m_FileNames)
			{
				Type type = AssetFiles.IsText(entry.Value) ? typeof(TextAsset) : AssetFiles.TypeOfFile(entry.Value);
				Object o = LoadAsset(entry.Key, type);
				if (o != null) all.Add(o);
			}
			return all.ToArray();
		}

		// With true, the assets loaded from the bundle are destroyed too.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in m_Loaded.Values) DestroyImmediate(o, true);
			m_Loaded.Clear();
			m_Entries.Clear();
			m_Destroyed = true;
		}
	}

	// Where the stand-in finds the repo's files, and how it names and reads them.
	internal static class AssetFiles
	{
		static string s_Root;

		// OBLEFEN_DATA, or the first folder above the current one (or above the program) that holds
		// 002_Oblefen.
		internal static string RepoRoot
		{
			get
			{
				if (s_Root != null) return s_Root;
				string env = Environment.GetEnvironmentVariable("OBLEFEN_DATA");
				if (!string.IsNullOrEmpty(env)) return s_Root = env;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				{
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "002_Oblefen"))) return s_Root = d.FullName;
				}
				return s_Root = Directory.GetCurrentDirectory();
			}
		}

		internal static string ResourcesFolder { get { return Path.Combine(RepoRoot, "002_Oblefen", "Resources"); } }

		// The file of a Resources path: its folders are found whatever their case, as Unity finds them.
		internal static string InResources(string path)
		{
			string dir = ResourcesFolder;
			string[] parts = path.Replace('\\', '/').Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				string next = Path.Combine(dir, parts[i]);
				if (!Directory.Exists(next) && Directory.Exists(dir))
					foreach (string d in Directory.GetDirectories(dir))
						if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) next = d;
				dir = next;
			}
			return Path.Combine(dir, parts[parts.Length - 1]);
		}

		static readonly string[] s_TextExtensions = { ".xml", ".txt", ".json", ".csv", ".bytes" };

		internal static bool IsText(string fileName)
		{
			return Array.IndexOf(s_TextExtensions, Path.GetExtension(fileName).ToLowerInvariant()) >= 0;
		}

		internal static string FindText(string pathWithoutExtension)
		{
			foreach (string ext in s_TextExtensions)
				if (File.Exists(pathWithoutExtension + ext)) return pathWithoutExtension + ext;
			return null;
		}

		// The prefab's file <path>.prefab, lines "field: name name ...": the elements of its array
		// fields; null when there is none.
		internal static Dictionary<string, string[]> ReadPrefab(string pathWithoutExtension)
		{
			if (!File.Exists(pathWithoutExtension + ".prefab")) return null;
			Dictionary<string, string[]> arrays = new Dictionary<string, string[]>();
			foreach (string line in File.ReadAllLines(pathWithoutExtension + ".prefab"))
			{
				int colon = line.IndexOf(':');
				if (colon > 0) arrays[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			}
			return arrays;
		}

		internal static Type TypeOfFile(string fileName)
		{
			switch (Path.GetExtension(fileName).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
					return typeof(Texture2D);
				case ".mp3":
				case ".ogg":
				case ".wav":
					return typeof(AudioClip);
				default:
					return typeof(GameObject);
			}
		}

		// "a/b/Name.prefab" -> "Name"
		internal static string AssetName(string path)
		{
			string n = path.Replace('\\', '/');
			int slash = n.LastIndexOf('/');
			if (slash >= 0) n = n.Substring(slash + 1);
			int dot = n.LastIndexOf('.');
			return dot > 0 ? n.Substring(0, dot) : n;
		}

		internal static string DecodeText(byte[] bytes)
		{
			if (bytes == null) return null;
			string s = Encoding.UTF8.GetString(bytes);
			return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
		}
	}
}
