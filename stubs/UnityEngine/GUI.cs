// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin). Nothing is
// drawn: each item is kept with its screen rect for the host to print. A button answers a tap of the
// host that was pressed and lifted inside its rect, once, while GUI.enabled; a slider takes the
// tapped x as its value.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	[System.Serializable]
	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	[System.Serializable]
	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		public Font font;
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static int depth;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = new GUISkin();
		static Stack<Vector2> offsets = new Stack<Vector2>();
		static Stack<Rect> clips = new Stack<Rect>();
		static bool clickUsed;

		internal static void BeginFrame() { Engine.guiItems.Clear(); clickUsed = false; }
		internal static void ResetState()
		{
			color = Color.white; enabled = true; depth = 0; matrix = Matrix4x4.identity;
			offsets.Clear(); clips.Clear();
		}

		static GUIItem Record(string kind, Rect r, string text, string image)
		{
			Vector2 o = offsets.Count > 0 ? offsets.Peek() : Vector2.zero;
			Rect s = new Rect(r.x + o.x, r.y + o.y, r.width, r.height);
			if (clips.Count > 0 && !clips.Peek().Overlaps(s)) return null;
			GUIItem item = new GUIItem { kind = kind, rect = s, text = text ?? "", image = image ?? "", disabled = !enabled };
			Engine.guiItems.Add(item);
			return item;
		}

		static bool Clicked(GUIItem item)
		{
			if (item == null || clickUsed || !enabled || !Input.released) return false;
			if (clips.Count > 0 && !clips.Peek().Contains(Input.pointer)) return false;
			if (!item.rect.Contains(Input.pointer) || !item.rect.Contains(Input.pressedAt)) return false;
			clickUsed = true;
			return true;
		}

		/// <summary>
		/// Only the style's name is kept; its font and colours change nothing here, while Unity
		/// draws with them.
		/// </summary>
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(Record("button", position, text, style.name)); }
		public static bool Button(Rect position, string text) { return Clicked(Record("button", position, text, "")); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text, style.name); }
		public static void Label(Rect position, string text) { Record("label", position, text, ""); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("box", position, text, style.name); }
		/// <summary>
		/// Nothing can be typed here, so the text comes back unchanged, unlike Unity.
		/// </summary>
		public static string TextArea(Rect position, string text, GUIStyle style) { Record("textarea", position, text, style.name); return text; }

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image == null) throw new System.ArgumentNullException("image");
			Record("texture", position, "", image.name);
		}
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			DrawTexture(position, image);
		}

		/// <summary>
		/// The value changes only when a tap lifts inside the slider; Unity's slider follows a drag
		/// as it moves.
		/// </summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			GUIItem item = Record("slider", position, ((int)value).ToString(), "");
			if (Clicked(item)) value = leftValue + Mathf.Clamp01((Input.pointer.x - item.rect.x) / item.rect.width) * (rightValue - leftValue);
			return value;
		}

		/// <summary>
		/// No scrollbars are drawn or answered and viewRect is ignored, so the position passed in
		/// comes back unchanged; Unity returns it as the user scrolls.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			Vector2 o = offsets.Count > 0 ? offsets.Peek() : Vector2.zero;
			Rect s = new Rect(position.x + o.x, position.y + o.y, position.width, position.height);
			clips.Push(s);
			offsets.Push(new Vector2(s.x - scrollPosition.x, s.y - scrollPosition.y));
			return scrollPosition;
		}
		public static void EndScrollView() { clips.Pop(); offsets.Pop(); }
	}

	public class GUILayoutOption
	{
		internal bool isWidth;
		internal float value;
	}

	// Lays items out top to bottom in the current area, at their default or given sizes.
	public static class GUILayout
	{
		class Group { public float x, y, width, bottom; }
		static Stack<Group> groups = new Stack<Group>();

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { isWidth = true, value = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { value = height }; }

		public static void BeginArea(Rect area) { groups.Push(new Group { x = area.x, y = area.y, width = area.width, bottom = area.yMax }); }
		public static void EndArea() { groups.Pop(); }

		/// <summary>
		/// Heights are fixed by kind, with a 4-pixel gap; Unity sizes layout items from their style
		/// and content.
		/// </summary>
		static Rect Next(float height, GUILayoutOption[] options)
		{
			Group g = groups.Peek();
			float width = g.width;
			foreach (GUILayoutOption o in options) { if (o.isWidth) width = o.value; else height = o.value; }
			Rect r = new Rect(g.x, g.y, width, height);
			g.y += height + 4;
			return r;
		}

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(Next(20, options), text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(Next(24, options), text); }
		public static void Space(float pixels) { groups.Peek().y += pixels; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return GUI.HorizontalSlider(Next(16, options), value, leftValue, rightValue);
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options)
		{
			Group g = groups.Peek();
			GUI.BeginScrollView(new Rect(g.x, g.y, g.width, g.bottom - g.y), scrollPosition, new Rect(0, 0, g.width, g.bottom - g.y));
			groups.Push(new Group { width = g.width, bottom = float.MaxValue });
			return scrollPosition;
		}
		public static void EndScrollView() { groups.Pop(); GUI.EndScrollView(); }
	}
}
