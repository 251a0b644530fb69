// Stand-in for Unity's UnityEngine services: Debug, Time, PlayerPrefs, Resources, TextAsset, Application, Input, Screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static List<string> history = new List<string>();

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		static void Write(string kind, object message)
		{
			string line = kind + message;
			history.Add(line);
			Console.WriteLine(line);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This stub returns the raw deltaTime here; Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get; set; } = 1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Prefs live only in memory in this stub, and Save does nothing, whereas Unity stores them
		/// on disk.
		/// </summary>
		static Dictionary<string, object> prefs = new Dictionary<string, object>();

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	// The host registers assets under paths; a TextAsset not registered is read from UnityHost.DataFolder.
	public static class Resources
	{
		static List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

		// Several assets of different names under one path are its sub-assets (a sprite sheet).
		public static void Register(string path, Object asset)
		{
			int i = assets.FindIndex(a => Same(a.Key, path) && a.Value.name == asset.name);
			if (i >= 0)
				assets[i] = new KeyValuePair<string, Object>(path, asset);
			else
				assets.Add(new KeyValuePair<string, Object>(path, asset));
		}

		static bool Same(string a, string b)
		{
			return string.Equals(a.Trim('/'), b.Trim('/'), StringComparison.OrdinalIgnoreCase);
		}

		public static Object Load(string path)
		{
			foreach (KeyValuePair<string, Object> a in assets)
				if (Same(a.Key, path))
					return a.Value;
			string dir = Path.Combine(UnityHost.DataFolder, Path.GetDirectoryName(path) ?? "");
			string file = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			foreach (string f in Directory.GetFiles(dir, file + ".*"))
				if (Path.GetFileNameWithoutExtension(f) == file)
					return new TextAsset(File.ReadAllText(f)) { name = file };
			return null;
		}

		// Everything registered at that path (sub-assets) or in that folder and its subfolders.
		public static Object[] LoadAll(string path)
		{
			return LoadAll<Object>(path);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.Trim('/') + "/";
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, Object> a in assets)
				if (a.Value is T && (Same(a.Key, path) || a.Key.Trim('/').StartsWith(folder, StringComparison.OrdinalIgnoreCase)))
					found.Add((T)a.Value);
			return found.ToArray();
		}

		/// <summary>
		/// This stub frees nothing and returns nothing, unlike Unity, which returns an
		/// AsyncOperation and unloads assets nothing references.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Korean = 23
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static List<string> openedURLs = new List<string>();

		/// <summary>
		/// This stub only records and logs the URL; Unity opens it in the system's handler.
		/// </summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL " + url);
		}

		/// <summary>
		/// This stub logs and keeps running, unlike a Unity player, which closes.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
		}
	}

	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	// The host presses a key for the next frame only; a mouse button goes down in one frame and up in a later one.
	public static class Input
	{
		static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static HashSet<int> downNext = new HashSet<int>(), down = new HashSet<int>(), upNext = new HashSet<int>(), up = new HashSet<int>();
		static Vector3 mouseNext;

		public static Vector3 mousePosition { get; private set; }

		public static void PressKey(KeyCode key) { keysNext.Add(key); }

		// the pointer is at that screen point from the next frame on
		public static void MoveMouse(Vector3 screenPos) { mouseNext = screenPos; }

		public static void PressMouse(int button, Vector3 screenPos)
		{
			downNext.Add(button);
			mouseNext = screenPos;
		}

		public static void ReleaseMouse(int button, Vector3 screenPos)
		{
			upNext.Add(button);
			mouseNext = screenPos;
		}

		/// <summary>
		/// This stub reports the key as up for the one frame after the host's PressKey, with no
		/// held state in between, unlike Unity, which tracks a real release.
		/// </summary>
		public static bool GetKeyUp(KeyCode key) { return keys.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(button); }

		internal static void BeginFrame()
		{
			keys = keysNext;
			keysNext = new HashSet<KeyCode>();
			mousePosition = mouseNext;
			down = downNext;
			downNext = new HashSet<int>();
			up = upNext;
			upNext = new HashSet<int>();
		}

		internal static void Clear()
		{
			keys.Clear();
			down.Clear();
			up.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size and dpi are fixed in this stub; Unity reports the actual display.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static float dpi { get { return 320; } }
	}
}
