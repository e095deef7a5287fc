// Stand-in for Unity 3's static services: Time (fixed step), Input and Screen (set by the start),
// Application, Debug (lines to standard output), Random (seedable), PlayerPrefs (a file) and
// Resources (registered prefabs, else text files under Resources/).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public const float Step = 1f / 30f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		/// <summary>
		/// In this stub deltaTime is a fixed step times timeScale, unlike Unity, which measures how
		/// long the last frame really took.
		/// </summary>
		public static float deltaTime { get { return Step * timeScale; } }
		public static float fixedDeltaTime { get { return Step; } }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			time += deltaTime;
			// Here real time grows by the fixed step each frame, not by the wall clock as in
			// Unity.
			realtimeSinceStartup += Step;
		}

		internal static void Reset()
		{
			timeScale = 1f;
			time = 0;
			realtimeSinceStartup = 0;
			frameCount = 0;
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public enum KeyCode { None, Space, Escape, Return }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		static bool[] mouseButtons = new bool[3];

		/// <summary>
		/// This stub never reports touches, unlike Unity, which reports the device's current
		/// touches.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		/// <summary>No keyboard: the start presses no keys.</summary>
		public static bool GetKey(KeyCode key) { return false; }

		/// <summary>Set by the start: the pointer and whether the first button is held.</summary>
		public static void SetMouse(Vector2 position, bool pressed)
		{
			mousePosition = new Vector3(position.x, position.y, 0);
			mouseButtons[0] = pressed;
		}

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
			mouseButtons = new bool[3];
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath = ".";
		public static string dataPath = ".";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// This stub only logs the address, while Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Debug
	{
		/// <summary>Where log lines go; the start leaves it on standard output.</summary>
		public static TextWriter output = Console.Out;

		public static void Log(object message) { Write(message, ""); }
		public static void LogWarning(object message) { Write(message, "Warning: "); }
		public static void LogError(object message) { Write(message, "Error: "); }

		static void Write(object message, string prefix)
		{
			output.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}
	}

	public static class Random
	{
		/// <summary>
		/// The generator starts from seed 0, so runs repeat, while Unity seeds its generator
		/// differently at each start.
		/// </summary>
		static System.Random rng = new System.Random(0);
		static int m_seed;

		public static int seed
		{
			get { return m_seed; }
			set { m_seed = value; rng = new System.Random(value); }
		}

		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values()
		{
			if (values != null && loadedFrom == FilePath)
				return values;
			values = new Dictionary<string, string>();
			loadedFrom = FilePath;
			if (File.Exists(FilePath))
				foreach (string line in File.ReadAllLines(FilePath))
				{
					int eq = line.IndexOf('=');
					if (eq > 0)
						values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
				}
			return values;
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e"); }

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 'n' ? '\n' : c == 'e' ? '=' : c);
				}
				else
					sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			return Values().TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values()[key] = value;
			// Each set writes the file at once here, while Unity keeps changes in memory until
			// Save or quit.
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values())
				lines.Add(Escape(kv.Key) + "=" + Escape(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Reset() { values = null; }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; private set; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			this.bytes = bytes;
		}
	}

	public static class Resources
	{
		static Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>The project's Resources folder, next to the program unless the start says otherwise.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>The start registers its prefabs and art under the paths the game loads.</summary>
		public static void Register(string path, Object asset) { registered[path] = asset; }

		public static void Clear() { registered.Clear(); }

		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object asset))
				return asset;
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			string file = Path.GetFileName(path);
			if (Directory.Exists(dir))
				foreach (string candidate in Directory.GetFiles(dir, file + ".*"))
					if (Path.GetFileNameWithoutExtension(candidate) == file)
						return new TextAsset(file, File.ReadAllBytes(candidate));
			return null;
		}
	}

	public static class QualitySettings
	{
		public static int currentLevel;
		public static void SetQualityLevel(int index) { currentLevel = index; }
	}

	public static class Gizmos
	{
		/// <summary>
		/// Both methods draw nothing here, while Unity draws these shapes in the scene view.
		/// </summary>
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
