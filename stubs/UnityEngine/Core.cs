// Stand-in for Unity 5's value types and static services (UnityEngine, UnityEngine.SceneManagement):
// vectors, colours, time, input, random numbers, PlayerPrefs kept in memory, Resources read from the
// Resources folder beside the program, and the player's Application, Screen and quality settings.
// Not Unity's code; only what the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public Vector3 normalized => magnitude > 0f ? this * (1f / magnitude) : this;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color cyan => new Color(0f, 1f, 1f);

		public static Color white => new Color(1f, 1f, 1f);
	}

	public static class Mathf {
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random {
		private static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);

		public static Vector3 insideUnitSphere {
			get {
				Vector3 point;
				do {
					point = new Vector3(Next(), Next(), Next());
				} while (point.magnitude > 1f);
				return point;
			}
		}

		private static float Next() => (float)(random.NextDouble() * 2 - 1);
	}

	/// <summary>Game time is scaled by timeScale; the host runs frames of Engine.FrameTime.</summary>
	public static class Time {
		public static float timeScale = 1f;

		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float unscaledTime { get; internal set; }

		public static float timeSinceLevelLoad => time - Engine.levelStart;
	}

	public enum KeyCode { Escape }

	public static class Input {
		internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static bool GetKeyUp(KeyCode key) => released.Contains(key);
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Application {
		public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Data");

		public static string bundleIdentifier => "com.Company.ProductName";

		public static string loadedLevelName { get; internal set; } = "";

		public static void Quit() {
			Debug.Log("application quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) => Debug.Log("open URL: " + url);
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	/// <summary>Typed values, as on a device; a key read as another type gives the default.</summary>
	public static class PlayerPrefs {
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

		public static void SetInt(string key, int value) => values[key] = value;

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

		public static void SetFloat(string key, float value) => values[key] = value;

		public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

		public static void SetString(string key, string value) => values[key] = value;

		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static bool HasKey(string key) => values.ContainsKey(key);

		public static void DeleteKey(string key) => values.Remove(key);

		public static void DeleteAll() => values.Clear();
	}

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	/// <summary>Loads a text file, with any extension, from the Resources folder beside the program.</summary>
	public static class Resources {
		public static Object Load(string path) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public enum TextAnchor { LowerCenter }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) {
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute {
		public SpaceAttribute(float height) {
		}
	}
}

namespace UnityEngine.SceneManagement {

	/// <summary>The scene changes at the end of the frame.</summary>
	public static class SceneManager {
		public static void LoadScene(string sceneName) => Engine.Load(sceneName);
	}
}

namespace UnityEngine.EventSystems {

	// The namespace that Bullet.cs imports; it uses none of its types.
	internal static class EventSystem {
	}
}
