// Stand-in for the Unity engine (not Unity itself): time, input, screen, application, prefs,
// resources, the web requests of a web player and the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public static class Time
	{
		static float scale = 1f;
		static double t, real, fixedT;
		static float dt;
		internal static void Reset() { scale = 1f; t = real = fixedT = 0; dt = 0; }
		internal static void Advance() { dt = Engine.FrameStep * scale; t += dt; real += Engine.FrameStep; }
		internal static int FixedSteps() { int n = 0; while (fixedT + fixedDeltaTime <= t + 1e-6) { fixedT += fixedDeltaTime; n++; } return n; }
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)t; } }
		public static float deltaTime { get { return dt; } }
		public static float realtimeSinceStartup { get { return (float)real; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
	}

	public enum KeyCode
	{
		None = 0, Tab = 9, Return = 13, Escape = 27, Space = 32, B = 98, C = 99, F = 102, Y = 121,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightShift = 303,
		Mouse0 = 323
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static HashSet<KeyCode> pressNext = new HashSet<KeyCode>(), releaseNext = new HashSet<KeyCode>();
		static float h, v;
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); pressNext.Clear(); releaseNext.Clear(); h = v = 0; }

		/// Host side: a key goes down (or up) at the start of the next frame.
		public static void Press(KeyCode k) { pressNext.Add(k); }
		public static void Release(KeyCode k) { releaseNext.Add(k); }

		internal static void BeginFrame()
		{
			foreach (KeyCode k in pressNext) if (held.Add(k)) down.Add(k);
			foreach (KeyCode k in releaseNext) if (held.Remove(k)) up.Add(k);
			pressNext.Clear(); releaseNext.Clear();
			h = Smooth(h, Raw(KeyCode.RightArrow, KeyCode.LeftArrow));
			v = Smooth(v, Raw(KeyCode.UpArrow, KeyCode.DownArrow));
		}
		internal static void EndFrame() { down.Clear(); up.Clear(); }

		// Unity's default axes: sensitivity and gravity 3 per second, snapping when reversed.
		static float Smooth(float cur, float target)
		{
			if (target != 0 && Math.Sign(target) != Math.Sign(cur)) cur = 0;
			float step = 3f * Time.deltaTime;
			return cur < target ? Math.Min(cur + step, target) : Math.Max(cur - step, target);
		}
		static float Raw(KeyCode plus, KeyCode minus) { return (held.Contains(plus) ? 1 : 0) - (held.Contains(minus) ? 1 : 0); }

		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
		public static bool anyKey { get { return held.Count > 0; } }
		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static Vector3 mousePosition;
		public static float GetAxisRaw(string axis) { return axis == "Horizontal" ? Raw(KeyCode.RightArrow, KeyCode.LeftArrow) : axis == "Vertical" ? Raw(KeyCode.UpArrow, KeyCode.DownArrow) : 0; }
		/// <summary>
		/// Only the arrow keys move the axes and any other name gives 0 here, whereas Unity's
		/// default Horizontal and Vertical axes also answer to the A, D, W and S keys and an axis
		/// that is not set up throws.
		/// </summary>
		public static float GetAxis(string axis) { return axis == "Horizontal" ? h : axis == "Vertical" ? v : 0; }
		public static void ResetInputAxes() { h = v = 0; down.Clear(); }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
		// As in Unity, a change takes effect at the end of the frame.
		static bool current, next;
		public static bool fullScreen { get { return current; } set { next = value; } }
		/// <summary>
		/// The width and height are ignored: Screen.width and height stay 800 and 600, whereas
		/// Unity switches to the resolution asked for.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { fullScreen = full; }
		internal static void Reset() { current = next = false; }
		internal static void EndFrame() { current = next; }
	}

	public enum RuntimePlatform { OSXWebPlayer = 3, WindowsWebPlayer = 5, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		/// Host side: the folder of the page that embeds the player, and its address.
		public static string dataPath = ".";
		public static string srcValue = "";
		internal static void Reset() { srcValue = ""; }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isWebPlayer { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsWebPlayer; } }
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		public static bool CanStreamedLevelBeLoaded(string level) { return Engine.scenes.ContainsKey(level); }
		public static float GetStreamProgressForLevel(string level) { return 1f; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// Instead of calling the function in the web page as Unity's web player does, the call is
		/// only printed.
		/// </summary>
		public static void ExternalCall(string function, params object[] args)
		{
			Engine.Print("ExternalCall " + function + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");
		}
		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }
		public static void Quit() { Engine.Print("Quit"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("Log: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public static class Gizmos
	{
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in memory only and are lost when the process ends, unlike Unity, which keeps
		/// them on disk between runs.
		/// </summary>
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		internal static void Reset() { prefs.Clear(); }
		public static void DeleteAll() { prefs.Clear(); }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static string GetString(string key, string def) { string v; return prefs.TryGetValue(key, out v) ? v : def; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static void SetString(string key, string value) { prefs[key] = value; }
	}

	public class TextAsset : Object
	{
		public string text;
		public override string ToString() { return text; }
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { public Texture2D(int w, int h) { width = w; height = h; } }
	public class MovieTexture : Texture { }
	public class Font : Object { }

	/// Resources.Load reads the game's Resources folder (set by the host).
	public static class Resources
	{
		public static string path = "Resources";
		/// <summary>
		/// Only TextAssets are read; every other type gives null here, where Unity loads any asset
		/// type from a Resources folder.
		/// </summary>
		public static Object Load(string name, Type type)
		{
			if (type == typeof(TextAsset))
				foreach (string ext in new[] { ".xml", ".txt", "" })
				{
					string f = Path.Combine(path, name + ext);
					if (File.Exists(f)) return new TextAsset { name = name, text = File.ReadAllText(f) };
				}
			return null;
		}
	}

	public class WWWForm
	{
		List<string> fields = new List<string>();
		public void AddField(string name, string value) { fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value)); }
		public byte[] data { get { return System.Text.Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
	}

	/// A request finishes when it is made: a local path (or file://) is read from disk, http and
	/// https go over the network with the body and headers given.
	public class WWW
	{
		static HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
		public string text = "", error;
		byte[] bytes = new byte[0];
		public bool isDone { get { return true; } }
		public string url;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
				{
					var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					string type = "application/x-www-form-urlencoded";
					if (headers != null)
						foreach (DictionaryEntry h in headers)
							if (string.Equals((string)h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) type = (string)h.Value;
							else if (!string.Equals((string)h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) req.Headers.TryAddWithoutValidation((string)h.Key, Convert.ToString(h.Value));
					if (postData != null) { req.Content = new ByteArrayContent(postData); req.Content.Headers.TryAddWithoutValidation("Content-Type", type); }
					HttpResponseMessage res = http.Send(req);
					bytes = res.Content.ReadAsByteArrayAsync().Result;
					if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
				else bytes = File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
				text = System.Text.Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		// A PNG gives its size from its header; the stand-in draws nothing.
		public Texture2D texture
		{
			get
			{
				bool png = bytes.Length > 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G';
				Func<int, int> be = i => bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];
				return png ? new Texture2D(be(16), be(20)) { name = url } : new Texture2D(8, 8);
			}
		}
	}
}
