// Engine stand-in: immediate-mode GUI. What OnGUI draws is recorded for the screen print; a
// button returns true in the frame the host clicks it by its label.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public class GUIContent
	{
		public static readonly GUIContent none = new GUIContent(string.Empty);

		public string text;

		public GUIContent() : this(string.Empty) { }
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public RectOffset margin = new RectOffset();
		public TextAnchor alignment;
		public bool stretchHeight;
		public bool stretchWidth;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			fontSize = other.fontSize;
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			alignment = other.alignment;
			stretchHeight = other.stretchHeight;
			stretchWidth = other.stretchWidth;
		}

		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 13;
			return new Vector2(content.text.Length * size * 0.6f, size * 1.2f);
		}
	}

	public sealed class GUISkin
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle button = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
		internal readonly float height;

		internal GUILayoutOption(float height)
		{
			this.height = height;
		}
	}

	public static class GUI
	{
		internal static readonly List<string> drawn = new List<string>();
		internal static List<string> lastFrame = new List<string>();
		internal static string pendingClick;
		static string clickThisFrame;

		public static GUISkin skin { get; } = new GUISkin();
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }

		internal static void BeginFrame()
		{
			drawn.Clear();
			clickThisFrame = pendingClick;
			pendingClick = null;
		}

		internal static void EndFrame()
		{
			lastFrame = new List<string>(drawn);
		}

		internal static string Plain(string text)
		{
			return Regex.Replace(text ?? string.Empty, "</?(size|color|b|i)(=[^>]*)?>", string.Empty);
		}

		internal static bool Draw(string kind, string text)
		{
			drawn.Add(kind + " \"" + text + "\"");
			if (kind != "Button" || clickThisFrame == null || (clickThisFrame != text && clickThisFrame != Plain(text)))
				return false;
			clickThisFrame = null;
			return true;
		}

		public static bool Button(Rect position, string text) { return Draw("Button", text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Draw("Button", text); }
		public static void Box(Rect position, string text) { Draw("Box", text); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", text); }

		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			if (!string.IsNullOrEmpty(content.text))
				Draw("Box", content.text);
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(height); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Draw("Button", text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Draw("Button", text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("Label", text); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Draw("Label", text); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void FlexibleSpace() { }
	}
}
