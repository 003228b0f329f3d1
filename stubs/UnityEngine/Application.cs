// Stand-in for Unity's Application, PlayerPrefs and Input (fed by Player.cs): only what the game
// calls. There is no browser and no renderer here, so OpenURL and CaptureScreenshot print what was
// asked.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage { Chinese, English }

	public static class Application
	{
		public static int targetFrameRate;

		public static string persistentDataPath
		{
			get
			{
				// Unlike Unity, whose path is fixed by the platform, this path comes from
				// GAME_DATA_DIR or a home-folder fallback and is created on every read.
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("zh") ? SystemLanguage.Chinese : SystemLanguage.English; }
		}

		public static void OpenURL(string url) { Player.Say("[open url] " + url); }

		public static void CaptureScreenshot(string filename) { Player.Say("[screenshot asked] " + filename); }
	}

	/// <summary>Kept as key=value lines in persistentDataPath/prefs.txt.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> _values;
		static string _path;

		static Dictionary<string, int> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "prefs.txt");
				if (_values == null || path != _path) {
					_path = path;
					_values = new Dictionary<string, int>();
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path)) {
							int eq = line.LastIndexOf('=');
							if (eq > 0)
								_values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
						}
				}
				return _values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }

		/// <summary>
		/// Unity also writes the prefs when the application quits; here only Save writes them.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in Values)
				lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(_path, lines);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public int fingerId;
	}

	/// <summary>The frame's touches and keys, set by the Player.</summary>
	public static class Input
	{
		internal static List<Touch> touches = new List<Touch>();
		internal static KeyCode keyDown, keyUp;

		public static int touchCount { get { return touches.Count; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }

		public static bool GetKeyUp(KeyCode key) { return key == keyUp; }
	}
}
