// Stand-in for the game engine (UnityEngine): immediate mode GUI, recorded each frame so the host can print the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// One GUI call of this frame; rect is in screen pixels (GUI y downwards, after GUI.matrix).
	public class GUIRecord
	{
		public string kind;
		public Rect rect;
		public string text;
		public Texture image;
		public override string ToString() { return kind + " " + rect + (text != null ? " \"" + text + "\"" : "") + (image != null ? " [" + image.name + "]" : ""); }
	}

	public static partial class GUI
	{
		public static readonly List<GUIRecord> records = new List<GUIRecord>();
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;

		static int fieldsThisFrame, fieldsLastFrame;
		static Rect focusedField;
		static bool hasFocus;

		// Called by the engine before OnGUI each frame.
		public static void BeginFrame()
		{
			records.Clear();
			fieldsLastFrame = fieldsThisFrame;
			fieldsThisFrame = 0;
			color = Color.white;
			matrix = Matrix4x4.identity;
			depth = 0;
		}

		static Rect ToScreen(Rect r)
		{
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.xMin, r.yMin, 0)), b = matrix.MultiplyPoint3x4(new Vector3(r.xMax, r.yMax, 0));
			return Rect.MinMaxRect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Max(a.x, b.x), Math.Max(a.y, b.y));
		}

		static Rect Record(string kind, Rect position, string text, Texture image)
		{
			Rect s = ToScreen(position);
			records.Add(new GUIRecord { kind = kind, rect = s, text = text, image = image });
			return s;
		}

		// Mouse button 0 went down this frame inside the rect (in the GUI space of GUI.matrix).
		static bool Clicked(Rect position)
		{
			if (!Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(m.x, Screen.height - m.y, 0));
			return position.Contains(new Vector2(p.x, p.y));
		}

		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, null, image); }
		/// <summary>
		/// scaleMode is ignored, so the record keeps the whole rect, while Unity fits the texture
		/// inside it by that mode.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("DrawTexture", position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Record("DrawTexture", position, null, image); }
		/// <summary>
		/// texCoords are dropped and the call is recorded as a plain DrawTexture, while Unity draws
		/// only that part of the texture.
		/// </summary>
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { Record("DrawTexture", position, null, image); }

		/// <summary>
		/// The style is ignored in this stub, while Unity draws the label with the style's font,
		/// colour and alignment.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, content == null ? null : content.text, content == null ? null : content.image); }

		public static void Box(Rect position, string text) { Record("Box", position, text, null); }

		public static bool Button(Rect position, string text)
		{
			Record("Button", position, text, null);
			// This is true in the frame mouse button 0 goes down inside the rect, while Unity's
			// GUI.Button returns true when the button is released over it.
			return Clicked(position);
		}

		public static string TextField(Rect position, string text, GUIStyle style) { return Field("TextField", position, text, -1, false); }
		public static string TextArea(Rect position, string text, int maxLength) { return Field("TextArea", position, text, maxLength, true); }

		// Typed text goes to the field last clicked, or to the only field on screen.
		static string Field(string kind, Rect position, string text, int maxLength, bool multiline)
		{
			fieldsThisFrame++;
			Rect s = ToScreen(position);
			if (Clicked(position)) { focusedField = s; hasFocus = true; }
			bool focused = hasFocus ? focusedField == s : fieldsLastFrame <= 1;
			text = text ?? "";
			if (focused)
			{
				foreach (char ch in Input.inputString)
				{
					if (ch == '\b') { if (text.Length > 0) text = text.Substring(0, text.Length - 1); }
					else if (ch == '\n' || ch == '\r') { if (multiline) text += "\n"; }
					else text += ch;
				}
				if (maxLength >= 0 && text.Length > maxLength) text = text.Substring(0, maxLength);
			}
			Record(kind, position, text, null);
			return text;
		}
	}

	public partial class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public partial class GUIStyleState
	{
		public Color textColor = Color.black;
		public Texture2D background;
	}

	// Sizes are a plain estimate: 0.6 * fontSize per character, lineHeight per line.
	public partial class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public Font font;
		public int fontSize;
		public TextAnchor alignment = TextAnchor.UpperLeft;
		public bool wordWrap;

		float Size { get { return fontSize > 0 ? fontSize : 12; } }
		public float lineHeight { get { return Mathf.Ceil(Size * 1.25f); } }

		public Vector2 CalcSize(GUIContent content)
		{
			string[] lines = (content == null || content.text == null ? "" : content.text).Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2(longest * 0.6f * Size, lines.Length * lineHeight);
		}

		public float CalcHeight(GUIContent content, float width)
		{
			string[] lines = (content == null || content.text == null ? "" : content.text).Split('\n');
			int count = 0;
			foreach (string l in lines)
			{
				if (!wordWrap || width <= 0) { count++; continue; }
				int perLine = Math.Max(1, (int)(width / (0.6f * Size)));
				int used = 0, n = 1;
				foreach (string w in l.Split(' '))
				{
					int len = w.Length;
					if (used > 0 && used + 1 + len > perLine) { n++; used = 0; }
					used += (used > 0 ? 1 : 0) + len;
					while (used > perLine) { n++; used -= perLine; }
				}
				count += n;
			}
			return count * lineHeight;
		}
	}
}
