/*
 * Stand-in of the Unity engine, not Unity itself: time, input, screen, the application, saved
 * preferences, resources, the web request and the Android bridge, answered from what the host sets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public enum KeyCode { Space, Escape, LeftArrow, RightArrow, Keypad1, Keypad2, Keypad3 }
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
	public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Polish, Portuguese, Russian, Spanish, Turkish, Ukrainian, Unknown }

	public static class Time
	{
		internal static double now;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float time { get { return (float)now; } }
	}

	/// <summary>The host presses a key or the mouse for one frame, or holds it.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
		static bool mouseDown, mouseHeld;
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// The button argument is ignored in this stub, so every button reads as the one the host
		/// clicked or holds, unlike Unity, which tracks each mouse button separately.
		/// </summary>
		public static bool GetMouseButton(int button) { return mouseHeld || mouseDown; }
		public static bool GetMouseButtonDown(int button) { return mouseDown; }

		public static void Press(KeyCode key) { down.Add(key); }
		public static void Hold(KeyCode key, bool on) { if (on) held.Add(key); else held.Remove(key); }
		public static void Click(Vector3 position) { mousePosition = position; mouseDown = true; }
		public static void HoldMouse(Vector3 position, bool on) { mousePosition = position; mouseHeld = on; }
		internal static void EndFrame() { down.Clear(); mouseDown = false; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		/// <summary>
		/// The fullscreen argument is ignored in this stub, unlike Unity, which applies it.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output("log: " + message); }
		public static void LogError(object message) { Engine.Output("error: " + message); }
	}

	public static class Application
	{
		public static bool quit;

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage language;
				string culture = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
				return Enum.TryParse(culture, out language) ? language : SystemLanguage.Unknown;
			}
		}

		/// <summary>
		/// Always reports LinuxPlayer in this stub, whatever the host, unlike Unity, which reports
		/// the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void OpenURL(string url) { Engine.Output("open url: " + url); }
		/// <summary>
		/// Only sets the flag and prints in this stub, unlike Unity, whose Quit closes the player.
		/// </summary>
		public static void Quit() { quit = true; Engine.Output("quit"); }
		public static void LoadLevel(string name) { Engine.pendingScene = name; }
	}

	/// <summary>Kept in a file (one "i|s key value" line each), so progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values = !File.Exists(file) ? new Dictionary<string, object>() : File.ReadAllLines(file).Select(l => l.Split(new[] { ' ' }, 3))
					.ToDictionary(p => p[1], p => p[0] == "i" ? (object)int.Parse(p[2]) : p[2]);
			}
		}

		static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(v => (v.Value is int ? "i " : "s ") + v.Key + " " + v.Value));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { values[key] = value; Save(); }
		public static void SetString(string key, string value) { values[key] = value; Save(); }
	}

	public static class Resources
	{
		/// <summary>The file under Resources/ whose path without its extension is the given path, as a TextAsset.</summary>
		public static Object Load(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	/// <summary>A plain HTTP GET, done when constructed.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public readonly string url, text = "", error;
		readonly byte[] bytes = new byte[0];

		/// <summary>
		/// The request finishes inside this constructor, blocking up to the five-second timeout,
		/// unlike Unity's WWW, which downloads asynchronously and reports isDone false until it
		/// ends.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			try
			{
				HttpResponseMessage response = client.GetAsync(url).Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				text = System.Text.Encoding.UTF8.GetString(bytes);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		public bool isDone { get { return true; } }

		/// <summary>The request is done when constructed and holds nothing native here.</summary>
		public void Dispose() { }

		/// <summary>Sized from the PNG header.</summary>
		public Texture2D texture
		{
			get
			{
				Func<int, int> at = i => bytes.Length < i + 4 ? 0 : bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];
				return new Texture2D { name = Path.GetFileName(new Uri(url).AbsolutePath), width = at(16), height = at(20) };
			}
		}
	}

	/// <summary>Stands in for the Android device: static calls answer the values the host sets under "class.method".</summary>
	public class AndroidJavaClass
	{
		public static readonly Dictionary<string, object> answers = new Dictionary<string, object>();
		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public T CallStatic<T>(string methodName)
		{
			object v;
			if (answers.TryGetValue(className + "." + methodName, out v)) return (T)v;
			return typeof(T) == typeof(string) ? (T)(object)"" : default(T);
		}
	}
}
