// Stand-in for Unity's value types and services (UnityEngine): vectors, colours, time, input,
// screen and camera, logging, the application, PlayerPrefs kept in a plain file, scene loading,
// events, the Android bridge and Social. A plain replacement written for this project, not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Identity here is the all-zero default struct, whereas Unity's Quaternion.identity is (0,
		/// 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color blue { get { return new Color(0, 0, 1); } }
	}

	public enum KeyCode { None, Escape }
	public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }
	public enum RigidbodyConstraints2D { None = 0, FreezePosition = 3 }

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		/// <summary>An integer from min up to, but not including, max.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime;
		public static float unscaledDeltaTime;
	}

	/// <summary>Input that the host sets for one frame.</summary>
	public static class Input
	{
		public static KeyCode keyDown;
		public static bool mouseDown;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;

		public static bool GetKeyDown(KeyCode key) { return keyDown == key && key != KeyCode.None; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		internal static void EndFrame()
		{
			keyDown = KeyCode.None;
			mouseDown = false;
		}
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	/// <summary>The camera sees the screen: viewport and world are plain linear maps of screen pixels.</summary>
	public class Camera
	{
		public static Camera main { get; } = new Camera();
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
	}

	public static class Debug
	{
		/// <summary>
		/// Messages go to standard error rather than to Unity's console and log file.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static bool quitting;
		public static void OpenURL(string url) { Console.WriteLine("open " + url); }
		/// <summary>
		/// Only sets the quitting flag and nothing stops, unlike Unity, where Quit closes the
		/// player.
		/// </summary>
		public static void Quit() { quitting = true; }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("(vibrate)"); }
	}

	public static class WWW
	{
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
	}

	/// <summary>Saved values, kept in a plain file (one a line: the key, a tab, the value) so they outlast a run.</summary>
	public static class PlayerPrefs
	{
		public static string FilePath = "playerprefs.txt";
		static Dictionary<string, string> values;
		static string loadedFrom;

		static Dictionary<string, string> Values()
		{
			if (values == null || loadedFrom != FilePath)
			{
				loadedFrom = FilePath;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
			}
			return values;
		}

		/// <summary>
		/// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
		/// until PlayerPrefs.Save or quit.
		/// </summary>
		static void Set(string key, string value)
		{
			Values()[key] = value;
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values().TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key, string defaultValue = "")
		{
			return Values().TryGetValue(key, out string v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public class TextAsset : Object
	{
		public string text { get; }
		public TextAsset(string text) { this.text = text; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class SpaceAttribute : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

	/// <summary>The Android bridge: objects keep their class name and the values put on them; starting an activity prints the intent.</summary>
	public class AndroidJavaObject
	{
		readonly string className;
		readonly List<string> values = new List<string>();
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		/// <summary>
		/// Records the call and returns this object cast to T instead of calling into Java; a T
		/// this object cannot be cast to throws.
		/// </summary>
		public T Call<T>(string method, params object[] args)
		{
			values.Add(method + " " + string.Join(" = ", args));
			return (T)(object)this;
		}

		public void Call(string method, params object[] args)
		{
			// Only startActivity does anything, printing the values recorded on the intent passed
			// first; other methods are ignored, while Unity would call them in Java.
			if (method == "startActivity") Console.WriteLine("share sheet: " + string.Join("; ", ((AndroidJavaObject)args[0]).values));
		}

		public T GetStatic<T>(string field)
		{
			if (typeof(T) == typeof(string)) return (T)(object)(className + "." + field);
			return (T)(object)new AndroidJavaObject(className + "." + field);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The load happens at frame end through the host's builder for that scene.</summary>
		public static void LoadScene(int index) { Engine.RequestScene(index); }
		public static void LoadScene(string name) { Engine.RequestScene(Engine.SceneIndex(name)); }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { listeners.Add(a); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.Networking
{
	// Only named by a using directive; a namespace needs a type to reach another assembly.
	internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		/// <summary>
		/// Null until something assigns it, so every member below throws until then; Unity supplies
		/// a default platform.
		/// </summary>
		public static ISocialPlatform Active;
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string id, double progress, Action<bool> callback) { Active.ReportProgress(id, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
