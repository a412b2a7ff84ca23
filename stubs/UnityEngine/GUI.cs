// Stand-in for the Unity engine (not the engine itself): the immediate-mode GUI records every draw
// of a frame (content, screen rect, GUI.enabled) instead of drawing it, and a button answers the
// host's click when the click falls in its rect.
using System.Collections.Generic;

namespace UnityEngine {

	public class GUIStyleState {
		public Color textColor = Color.white;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin {
		public Font font;
		public GUIStyle label = new GUIStyle();
	}

	public class GUI {
		/// <summary>One recorded draw: its kind (Button, Label, Texture, Layout), content and screen rect.</summary>
		public class Drawn {
			public string kind;
			public string content;
			public Rect rect;
			public bool enabled;
			public override string ToString() {
				return kind + " \"" + content + "\"" + (kind == "Layout" ? "" : " " + rect) + (enabled ? "" : " (disabled)");
			}
		}

		internal static List<Drawn> frame = new List<Drawn>();
		internal static List<Drawn> lastFrame = new List<Drawn>();
		internal static Vector2? pendingClick;
		static Vector2? click;
		static List<Vector2> offsets = new List<Vector2>();

		public static GUISkin skin = new GUISkin();
		public static bool enabled = true;

		internal static void BeginFrame() {
			click = pendingClick;
			pendingClick = null;
			frame = new List<Drawn>();
			offsets.Clear();
			enabled = true;
		}
		internal static void EndFrame() { lastFrame = frame; click = null; }
		internal static void Reset() { skin = new GUISkin(); frame = new List<Drawn>(); lastFrame = frame; pendingClick = null; click = null; enabled = true; }

		static Rect Place(Rect r) {
			foreach (Vector2 o in offsets) { r.x += o.x; r.y += o.y; }
			return r;
		}
		internal static void Record(string kind, string content, Rect r) {
			frame.Add(new Drawn { kind = kind, content = content, rect = kind == "Layout" ? r : Place(r), enabled = enabled });
		}
		internal static string Name(Texture t) { return t == null ? "" : t.name; }

		public static bool Button(Rect position, string text) { return Clicked("Button", text, position); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Clicked("Button", Name(image), position); }

		// The first enabled button drawn under the click takes it.
		static bool Clicked(string kind, string content, Rect position) {
			Record(kind, content, position);
			Drawn d = frame[frame.Count - 1];
			if (!enabled || click == null || !d.rect.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public static void Label(Rect position, string text) { Record("Label", text, position); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", Name(image), position); }

		/// <summary>
		/// The group only shifts later rects. Unity also clips to the group, so here a control
		/// outside the group's rect is still recorded and can still take a click.
		/// </summary>
		public static void BeginGroup(Rect position) { offsets.Add(new Vector2(position.x, position.y)); }
		public static void EndGroup() { offsets.RemoveAt(offsets.Count - 1); }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) {
			offsets.Add(new Vector2(position.x - scrollPosition.x - viewRect.x, position.y - scrollPosition.y - viewRect.y));
			// The scroll position comes back unchanged and nothing is clipped to the view, so
			// scrolling happens only when the caller changes the position itself.
			return scrollPosition;
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, GUIStyle horizontal, GUIStyle vertical) {
			return BeginScrollView(position, scrollPosition, viewRect);
		}
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
			return BeginScrollView(position, scrollPosition, viewRect);
		}
		public static void EndScrollView() { offsets.RemoveAt(offsets.Count - 1); }
	}

	public sealed class GUILayoutOption { }

	/// <summary>Automatic layout is not computed: its labels are recorded in the order drawn.</summary>
	public class GUILayout {
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Layout", text, new Rect()); }
		public static void Label(Texture image, params GUILayoutOption[] options) { GUI.Record("Layout", GUI.Name(image), new Rect()); }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
