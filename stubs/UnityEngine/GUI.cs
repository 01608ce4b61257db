// Stand-in for the Unity engine (not Unity itself): immediate-mode GUI that draws nothing but
// records each control of the Repaint pass, and answers clicks given by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, Layout = 8, Repaint = 7, Used = 12 }
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public class Event
	{
		public static Event current = new Event { type = EventType.Repaint };
		public EventType type;
		public Vector2 mousePosition;
		public void Use() { type = EventType.Used; }
	}

	/// One control drawn in a Repaint pass.
	public class Drawn
	{
		public string kind, text, style;
		public Rect rect;
		public float? value;
		public float alpha = 1f;
		public override string ToString()
		{
			return kind + " \"" + text + "\" style=" + style + " rect=" + rect
				+ (value.HasValue ? " value=" + value.Value.ToString("0.###") : "") + (alpha < 1f ? " alpha=" + alpha.ToString("0.##") : "");
		}
	}

	public class GUIStyleState { public Texture2D background; }

	public class GUIStyle
	{
		public string name = "";
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(string name) { this.name = name; }
		public GUIStyle(GUIStyle other) { name = other.name; fontSize = other.fontSize; normal = other.normal; hover = other.hover; active = other.active; }
		/// <summary>
		/// Records a style entry for the Repaint pass instead of drawing, and ignores the hover,
		/// active, on and focus flags that Unity uses to pick which state to draw.
		/// </summary>
		public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { GUI.Record("style", position, text, this); }
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
		public Font font;
		public GUISkin(params string[] styles) { customStyles = styles.Select(s => new GUIStyle(s)).ToArray(); }
	}

	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public class GUILayoutOption { }

	public static class GUIUtility
	{
		// The stand-in draws nothing, so a rotation changes no recorded rectangle.
		public static void RotateAroundPivot(float angle, Vector2 pivot) { }
	}

	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin();
		static List<Drawn> recording = new List<Drawn>();
		static List<Vector2> clicks = new List<Vector2>(), ups = new List<Vector2>();
		static float layoutY;
		/// What the last frame's Repaint pass drew.
		public static List<Drawn> screen = new List<Drawn>();
		public static GUISkin skin = defaultSkin;
		public static Color color = Color.white;

		internal static void Reset() { screen = new List<Drawn>(); clicks.Clear(); ups.Clear(); skin = defaultSkin; color = Color.white; }

		/// Host side: a mouse click at a screen point (top-left origin): the button goes down in the
		/// next frame and comes up in the frame after.
		public static void Click(float x, float y) { clicks.Add(new Vector2(x, y)); Input.Press(KeyCode.Mouse0); }

		internal static void Frame(Func<IEnumerable<MonoBehaviour>> live)
		{
			foreach (Vector2 p in ups) Pass(live, EventType.MouseUp, p);
			ups = clicks;
			clicks = new List<Vector2>();
			foreach (Vector2 p in ups)
			{
				Input.mousePosition = new Vector3(p.x, Screen.height - p.y, 0);
				Pass(live, EventType.MouseDown, p);
			}
			if (ups.Count > 0) Input.Release(KeyCode.Mouse0);
			Pass(live, EventType.Layout, Vector2.zero);
			recording = new List<Drawn>();
			Pass(live, EventType.Repaint, Vector2.zero);
			screen = recording;
		}

		static void Pass(Func<IEnumerable<MonoBehaviour>> live, EventType type, Vector2 mouse)
		{
			var ev = new Event { type = type, mousePosition = mouse };
			foreach (MonoBehaviour mb in live().ToList())
			{
				if (!Engine.Has(mb, "OnGUI") || !mb.enabled || mb.destroyed) continue;
				Event.current = ev;
				color = Color.white;
				skin = defaultSkin;
				layoutY = 0;
				Engine.Send(mb, "OnGUI");
			}
			Event.current = new Event { type = EventType.Repaint };
		}

		internal static void Record(string kind, Rect r, string text, GUIStyle style)
		{
			if (Event.current.type != EventType.Repaint) return;
			recording.Add(new Drawn { kind = kind, rect = r, text = text ?? "", style = style == null ? "" : style.name, alpha = color.a });
		}

		// True when this control takes the click of the current event.
		static bool Hit(Rect r, bool useDown)
		{
			Event e = Event.current;
			if ((e.type != EventType.MouseDown && e.type != EventType.MouseUp) || !r.Contains(e.mousePosition)) return false;
			bool up = e.type == EventType.MouseUp;
			e.Use();
			return up || useDown;
		}

		static GUIStyle Named(string name) { return new GUIStyle(name); }

		public static bool Button(Rect r, string text) { return Button(r, text, Named("button")); }
		public static bool Button(Rect r, string text, GUIStyle style) { Record("button", r, text, style); return Hit(r, false); }
		public static void Label(Rect r, string text) { Record("label", r, text, Named("label")); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("label", r, text, style); }
		public static void Label(Rect r, GUIContent content) { Record("label", r, content.text, Named("label")); }
		public static void Box(Rect r, string text) { Record("box", r, text, Named("box")); }
		public static void Box(Rect r, string text, GUIStyle style) { Record("box", r, text, style); }
		public static void DrawTexture(Rect r, Texture tex) { Record("texture", r, tex == null ? "" : tex.name, null); }
		/// <summary>
		/// The scale mode and blend flag here, and the texture coordinates below, are ignored: both
		/// record the same entry as the plain DrawTexture.
		/// </summary>
		public static void DrawTexture(Rect r, Texture tex, ScaleMode mode, bool alphaBlend) { DrawTexture(r, tex); }
		public static void DrawTextureWithTexCoords(Rect r, Texture tex, Rect coords, bool alphaBlend) { DrawTexture(r, tex); }
		/// <summary>
		/// Returns the text it was given, so typing never changes it and maxLength is never
		/// applied, unlike Unity, whose TextField returns the edited string.
		/// </summary>
		public static string TextField(Rect r, string text, int maxLength) { Record("textfield", r, text, Named("textfield")); Hit(r, true); return text; }

		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			Vector2 m = Event.current.mousePosition;
			if (Hit(r, true)) value = left + Mathf.Clamp01((m.x - r.x) / r.width) * (right - left);
			Record("slider", r, "", Named("horizontalslider"));
			if (Event.current.type == EventType.Repaint) recording[recording.Count - 1].value = value;
			return value;
		}

		public static float VerticalSlider(Rect r, float value, float top, float bottom)
		{
			Vector2 m = Event.current.mousePosition;
			if (Hit(r, true)) value = top + Mathf.Clamp01((m.y - r.y) / r.height) * (bottom - top);
			Record("slider", r, "", Named("verticalslider"));
			if (Event.current.type == EventType.Repaint) recording[recording.Count - 1].value = value;
			return value;
		}

		/// <summary>
		/// Unlike Unity's automatic layout, which sizes controls from content and options, each
		/// layout control here gets a fixed 300 by 22 rectangle at x 10, stacked 24 apart.
		/// </summary>
		internal static Rect NextLayout() { var r = new Rect(10, 10 + layoutY, 300, 22); layoutY += 24; return r; }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(GUI.NextLayout(), text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(GUI.NextLayout(), text); }
	}
}
