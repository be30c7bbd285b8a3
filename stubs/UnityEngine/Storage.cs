// Stand-in for Unity's engine (UnityEngine): PlayerPrefs (a JSON file under persistentDataPath) and Resources (files under src/Resources). Plain working replacement, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;
		static Store S { get { if (store == null) Load(); return store; } }
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load() { store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(S));
		}

		public static int GetInt(string key, int defaultValue = 0) { int v; return S.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { float v; return S.floats.TryGetValue(key, out v) ? v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return S.strings.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Each Set and DeleteKey writes the file at once, unlike Unity, which keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Forget(key); S.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Forget(key); S.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Forget(key); S.strings[key] = value; Save(); }
		public static bool HasKey(string key) { return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Forget(key); Save(); }
		static void Forget(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
	}

	public static class Resources
	{
		static string root;
		static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void Clear() { root = null; cache.Clear(); }

		/// env GAMEBOOK_RESOURCES, else the first folder holding src/Resources walking up from the
		/// working directory, then from the program's folder.
		static string Root
		{
			get
			{
				if (root != null) return root;
				root = Environment.GetEnvironmentVariable("GAMEBOOK_RESOURCES");
				foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); string.IsNullOrEmpty(root) && d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) root = Path.Combine(d.FullName, "src", "Resources");
				return root ?? (root = "Resources");
			}
		}

		/// path has no extension: .txt/.json/.bytes give a TextAsset, sound files an AudioClip,
		/// .png/.jpg a blank Texture2D of the image's size; null when absent.
		public static Object Load(string path)
		{
			Object o;
			if (cache.TryGetValue(path, out o) && o != null) return o;
			string full = Path.Combine(Root, path), dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, stem + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(f) != stem) continue;
				switch (Path.GetExtension(f).ToLowerInvariant())
				{
					case ".txt": case ".json": case ".bytes": o = new TextAsset(File.ReadAllText(f)); break;
					case ".wav": case ".mp3": case ".ogg": case ".caf": case ".aif": o = Clip(f); break;
					case ".png": case ".jpg": o = Image(f); break;
					default: continue;
				}
				o.name = stem;
				return cache[path] = o;
			}
			return null;
		}
		/// <summary>
		/// This stub frees nothing and returns no AsyncOperation, unlike Unity, which unloads
		/// assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static AudioClip Clip(string f)
		{
			// A clip that is not .wav keeps this fixed one-second length, unlike Unity, which
			// reports the decoded length of the sound.
			AudioClip clip = new AudioClip { length = 1f };
			if (!f.EndsWith(".wav", StringComparison.OrdinalIgnoreCase)) return clip;
			byte[] b = File.ReadAllBytes(f);
			int bits = 16;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt ") { clip.channels = BitConverter.ToInt16(b, i + 10); clip.frequency = BitConverter.ToInt32(b, i + 12); bits = BitConverter.ToInt16(b, i + 22); }
				if (id == "data") { clip.length = (float)size / (clip.channels * bits / 8) / clip.frequency; break; }
				i += 8 + size + (size & 1);
			}
			return clip;
		}

		static Texture2D Image(string f)
		{
			byte[] b = File.ReadAllBytes(f);
			if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				return new Texture2D((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
			return new Texture2D(1, 1);
		}
	}
}
