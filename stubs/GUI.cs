// Stand-in for the Unity engine's immediate-mode GUI and GUI elements (UnityEngine): GUI, GUISkin, GUIStyle, GUITexture,
// GUIText. Each GUI call records what it draws (Engine.Drawn); a button answers a press that begins inside it, a slider
// follows the press that began inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	// The event that OnGUI answers: here OnGUI runs once a frame, a pass that both takes the input and draws, the repaint.
	public enum EventType { Repaint = 7 }

	public class Event
	{
		public static readonly Event current = new Event();
		/// <summary>
		/// Always Repaint here; in Unity the type changes from call to call, such as Layout, input
		/// events and Repaint.
		/// </summary>
		public EventType type { get { return EventType.Repaint; } }
	}

	public class GUIStyle
	{
		public string name = "";
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Vector2 pixelOffset;
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
	}

	public static class GUI
	{
		// One thing drawn: its kind, its text (or its texture's name) and its rect on the screen (y downwards).
		public class Item
		{
			public string kind;
			public string text;
			public Rect rect;
			public float alpha;

			public override string ToString()
			{
				string shown = kind == "Texture" || text == null ? text : "\"" + text.Replace("\n", "\\n") + "\"";
				return kind + " " + shown + " " + rect + (alpha < 1 ? String.Format(" alpha {0:0.##}", alpha) : "");
			}
		}

		static GUISkin m_Skin, defaultSkin = new GUISkin();
		static List<Vector2> groups = new List<Vector2>();
		static bool pressUsed;
		static Rect? hotSlider;

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static GUISkin skin { get { return m_Skin ?? defaultSkin; } set { m_Skin = value; } }

		internal static void BeginFrame()
		{
			pressUsed = false;
			if (Input.GetMouseButtonDown(0)) hotSlider = null;
		}
		internal static void ResetState()
		{
			matrix = Matrix4x4.identity;
			color = contentColor = Color.white;
			m_Skin = null;
			groups.Clear();
		}

		static Vector2 Offset()
		{
			Vector2 o = Vector2.zero;
			foreach (Vector2 g in groups) o += g;
			return o;
		}

		static Rect OnScreen(Rect r)
		{
			Vector2 o = Offset();
			Vector3 p = matrix.MultiplyPoint(new Vector3(r.x + o.x, r.y + o.y, 0));
			return new Rect(p.x, p.y, r.width * matrix.s.x, r.height * matrix.s.y);
		}

		// The finger in this GUI's space.
		static Vector2 Pointer()
		{
			Vector3 m = Input.mousePosition;
			return (Vector2)matrix.InversePoint(new Vector3(m.x, Screen.height - m.y, 0)) - Offset();
		}

		static void Record(string kind, string text, Rect rect)
		{
			Item item = new Item();
			item.kind = kind;
			item.text = text;
			item.rect = OnScreen(rect);
			item.alpha = color.a;
			Engine.Drawn.Add(item);
		}

		/// <summary>
		/// A press counts on the frame it starts, while a Unity button fires when the press is
		/// released over it.
		/// </summary>
		static bool Pressed(Rect rect)
		{
			if (pressUsed || !Input.GetMouseButtonDown(0) || !rect.Contains(Pointer())) return false;
			pressUsed = true;
			return true;
		}

		static string Name(Texture t) { return t == null ? "(none)" : t.name; }

		public static void Label(Rect position, string text) { Record("Label", text, position); }
		/// <summary>
		/// The style is ignored in this and the other style overloads; Unity draws with it.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", text, position); }
		public static void Box(Rect position, string text) { Record("Box", text, position); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", text, position); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", Name(image), position); }
		/// <summary>
		/// Scale mode, alpha blending and aspect are ignored here; Unity fits the image to the rect
		/// by scaleMode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }

		public static bool Button(Rect position, string text) { Record("Button", text, position); return Pressed(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Record("Button", Name(image), position);
			return Pressed(position);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			Record("Toggle", (value ? "on " : "off ") + text, position);
			return Pressed(position) ? !value : value;
		}

		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue)
		{
			value = Slide(position, value, topValue, bottomValue, false);
			Record("VerticalSlider", value.ToString("0.##"), position);
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			value = Slide(position, value, leftValue, rightValue, true);
			Record("HorizontalSlider", value.ToString("0.##"), position);
			return value;
		}

		// As in Unity, a slider that takes a press follows the finger, clamped to its ends, until the finger lifts.
		static float Slide(Rect r, float value, float start, float end, bool horizontal)
		{
			Vector2 p = Pointer();
			if (!Input.GetMouseButton(0)) return value;
			if (Input.GetMouseButtonDown(0) && !pressUsed && r.Contains(p))
			{
				pressUsed = true;
				hotSlider = OnScreen(r);
			}
			else if (Input.GetMouseButtonDown(0) || !hotSlider.Equals(OnScreen(r))) return value;
			float t = horizontal ? (p.x - r.x) / r.width : (p.y - r.y) / r.height;
			return start + (end - start) * Mathf.Clamp01(t);
		}

		public static void BeginGroup(Rect position) { groups.Add(new Vector2(position.x, position.y)); }
		public static void EndGroup() { if (groups.Count > 0) groups.RemoveAt(groups.Count - 1); }
	}
}
