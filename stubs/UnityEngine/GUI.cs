// Stands in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle, GUIStyleState, GUIUtility, Event): each call is recorded
// for the frame (Engine.Drawn), and a click queued by the driver makes the first control under it answer as the
// engine's would. Nothing is rendered. Only what the game's scripts call.
using System;

namespace UnityEngine {
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
	public enum EventType { Repaint }

	// The frame loop calls OnGUI once a frame, as the engine's repaint event.
	public class Event {
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public class GUIStyleState {
		public Texture2D background;
	}

	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
		public FontStyle fontStyle;
		public RectOffset padding = new RectOffset();
	}

	public class GUISkin : Object {
		public Font font;
		public GUIStyle button = new GUIStyle(), label = new GUIStyle();
	}

	public static class GUI {
		internal static GUISkin defaultSkin = new GUISkin();
		static GUISkin _skin = defaultSkin;
		public static Color color = Color.white, contentColor = Color.white;
		public static GUISkin skin { get { return _skin; } set { _skin = value ?? defaultSkin; } }

		internal static void BeginOnGUI() { _skin = defaultSkin; color = Color.white; contentColor = Color.white; }

		static bool Clicked(Rect r) {
			if (Engine.guiClick == null || !r.Contains(Engine.guiClick.Value)) return false;
			Engine.guiClick = null;
			return true;
		}

		public static void Label(Rect position, string text) { Engine.Drawn.Add("label \"" + text + "\" " + position); }
		public static bool Button(Rect position, string text) {
			Engine.Drawn.Add("button \"" + text + "\" " + position);
			return Clicked(position);
		}
		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		/// <summary>
		/// scaleMode is ignored here, unlike Unity, where it decides whether the texture is
		/// stretched, cropped or fitted to the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
			Engine.Drawn.Add("texture " + (image == null ? "none" : image.name) + " " + position);
		}
		public static bool Toggle(Rect position, bool value, string text) {
			if (Clicked(position)) value = !value;
			Engine.Drawn.Add("toggle " + (value ? "on" : "off") + " " + position);
			return value;
		}
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) {
			Vector2? click = Engine.guiClick;
			if (Clicked(position)) {
				int rows = (texts.Length + xCount - 1) / xCount;
				int column = (int)((click.Value.x - position.x) / (position.width / xCount));
				int row = (int)((click.Value.y - position.y) / (position.height / rows));
				if (row * xCount + column < texts.Length) selected = row * xCount + column;
			}
			Engine.Drawn.Add("grid " + selected + " " + position);
			return selected;
		}
	}

	public static class GUIUtility {
		/// <summary>
		/// The body is empty, so nothing rotates here; Unity's call rotates the GUI matrix about
		/// the pivot for the controls drawn after it.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}
}
