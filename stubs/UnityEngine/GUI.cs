// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIStyleState,
// TextAnchor, Texture2D, Event). Nothing is drawn: each frame's calls are recorded with their text
// and place for the host to show, and a control that the host clicked answers in the next frame.
// OnGUI runs once a frame, as its repaint pass.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// A blank texture: the art is not here.
	/// </summary>
	public class Texture2D {
		public Texture2D(int width, int height) {
		}
	}

	public class GUISkin {
	}

	public enum EventType {
		Repaint
	}

	/// <summary>
	/// The event that OnGUI is called for: here always the frame's one repaint pass.
	/// </summary>
	public class Event {
		public static readonly Event current = new Event();
		public readonly EventType type = EventType.Repaint;
	}

	public enum TextAnchor {
		LowerCenter
	}

	public class GUIStyleState {
		public Color textColor;
	}

	public class GUIStyle {
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		/// <summary>
		/// A style named in the skin; nothing is drawn here, so every name gives a plain style.
		/// </summary>
		public static implicit operator GUIStyle(string styleName) {
			return new GUIStyle();
		}
	}

	public static class GUI {
		public class Entry {
			public string kind;
			public Rect rect;
			public string text;
			public float alpha;
		}

		public static GUISkin skin;
		public static Color color = Color.white;
		public static int depth;
		internal static string clicked;
		static List<Entry> entries = new List<Entry>();
		static readonly Stack<Vector2> origins = new Stack<Vector2>();
		static Vector2 origin;

		internal static void Begin() {
			entries = new List<Entry>();
			origins.Clear();
			origin = new Vector2();
		}

		internal static List<Entry> End() {
			clicked = null;
			return entries;
		}

		static void Record(string kind, Rect position, string text) {
			entries.Add(new Entry {
				kind = kind,
				rect = new Rect(origin.x + position.x, origin.y + position.y, position.width, position.height),
				text = text,
				alpha = color.a
			});
		}

		static void Push(float x, float y) {
			origins.Push(origin);
			origin = new Vector2(origin.x + x, origin.y + y);
		}

		public static void Box(Rect position, string text, GUIStyle style = null) {
			Record("Box", position, text);
		}

		public static void Label(Rect position, string text, GUIStyle style = null) {
			Record("Label", position, text);
		}

		public static bool Button(Rect position, string text) {
			Record("Button", position, text);
			return text == clicked;
		}

		public static void DrawTexture(Rect position, Texture2D image) {
			Record("DrawTexture", position, string.Empty);
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) {
			int rows = (texts.Length + xCount - 1) / xCount;
			float width = position.width / xCount;
			float height = position.height / rows;
			for (int i = 0; i < texts.Length; i++) {
				Record("SelectionGrid", new Rect(position.x + i % xCount * width, position.y + i / xCount * height, width, height), texts[i]);
				if (texts[i] == clicked) {
					selected = i;
				}
			}
			return selected;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
			Push(position.x - scrollPosition.x, position.y - scrollPosition.y);
			return scrollPosition;
		}

		public static void EndScrollView() {
			origin = origins.Pop();
		}

		public static void BeginGroup(Rect position, string text, GUIStyle style) {
			Box(position, text, style);
			Push(position.x, position.y);
		}

		public static void EndGroup() {
			origin = origins.Pop();
		}

		public static string TextField(Rect position, string text) {
			Record("TextField", position, text);
			return text;
		}

		public static string PasswordField(Rect position, string password, char maskChar) {
			Record("PasswordField", position, new string(maskChar, password.Length));
			return password;
		}

		public static string TextArea(Rect position, string text) {
			Record("TextArea", position, text);
			return text;
		}
	}
}
