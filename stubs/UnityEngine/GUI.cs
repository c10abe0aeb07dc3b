// Part of the stand-in for the Unity engine: the immediate-mode GUI (Unity's GUI). Nothing is drawn: each OnGUI pass
// records the controls drawn, and clicks, holds and typing from the host make them answer in the next pass.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class GUI
	{
		/// <summary>A recorded control: kind ("Button", "Label", "Texture", ...), text (or texture name), rect on the screen.</summary>
		public class Control
		{
			public string kind;
			public string text;
			public Rect rect;
			public bool enabled;
		}

		public delegate void WindowFunction(int id);

		/// <summary>The controls of the last complete OnGUI pass, in draw order.</summary>
		public static List<Control> controls = new List<Control>();

		static List<Control> recording = new List<Control>();
		static int clickIndex = -1, holdIndex = -1;
		static string clickKind, holdKind;
		static readonly Dictionary<int, string> typed = new Dictionary<int, string>();
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 offset;
		/// <summary>The screen rect that the open groups and areas clip to; a control wholly outside it is not shown.</summary>
		static readonly Stack<Rect> clips = new Stack<Rect>();
		static Rect clip;
		static bool hidden;

		static GUISkin defaultSkin, currentSkin;
		static GUISkin DefaultSkin
		{
			get
			{
				if (defaultSkin == null) defaultSkin = new GUISkin { name = "GameSkin" };
				return defaultSkin;
			}
		}

		/// <summary>The skin in use; setting null restores the default skin.</summary>
		public static GUISkin skin
		{
			get { if (currentSkin == null) currentSkin = DefaultSkin; return currentSkin; }
			set { currentSkin = value != null ? value : DefaultSkin; }
		}
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static int depth { get; set; }
		/// <summary>The tooltip of the control under the mouse in this pass ("" if none).</summary>
		public static string tooltip { get; set; } = "";
		static int focusedWindow = -1;
		static string nextControlName;

		#region The host's side

		/// <summary>Starts an OnGUI pass: clears the recording; a pass that delivers a click has a MouseUp event.</summary>
		public static void BeginPass()
		{
			recording = new List<Control>();
			offsets.Clear();
			offset = Vector2.zero;
			clips.Clear();
			clip = new Rect(0, 0, Screen.width, Screen.height);
			GUILayout.ResetLayout();
			skin = null;
			color = backgroundColor = contentColor = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			tooltip = "";
			Event.current = new Event { type = clickIndex >= 0 ? EventType.MouseUp : EventType.Repaint };
		}

		/// <summary>Ends the pass: its controls become GUI.controls; an undelivered click or typing is dropped.</summary>
		public static void EndPass()
		{
			controls = recording;
			recording = new List<Control>();
			clickIndex = -1;
			typed.Clear();
			Event.current = new Event();
		}

		/// <summary>The control at that index in GUI.controls returns true once in the next pass (if it is the same kind there).</summary>
		public static void Click(int index) { clickIndex = index; clickKind = controls[index].kind; }

		/// <summary>The RepeatButton at that index returns true in every pass until Release.</summary>
		public static void Hold(int index) { holdIndex = index; holdKind = controls[index].kind; }

		public static void Release() { holdIndex = -1; }

		/// <summary>The TextField/PasswordField at that index returns text in the next pass.</summary>
		public static void Type(int index, string text) { typed[index] = text; }

		internal static void Reset()
		{
			controls = new List<Control>();
			recording = new List<Control>();
			clickIndex = holdIndex = -1;
			typed.Clear();
			offsets.Clear();
			offset = Vector2.zero;
			GUILayout.ResetLayout();
			defaultSkin = currentSkin = null;
			depth = 0;
			focusedWindow = -1;
			BeginPass();
			Event.current = new Event();
		}

		#endregion

		#region Recording

		static string TextOf(GUIContent content)
		{
			if (content == null) return "";
			if (!string.IsNullOrEmpty(content.text)) return content.text;
			return content.image != null ? content.image.name : "";
		}

		/// <summary>Records a control at a rect local to the open groups and areas, cut to what they let show.</summary>
		internal static Control Record(string kind, GUIContent content, Rect local)
		{
			Control c = Record(kind, content);
			Place(c, local);
			if (!hidden && content != null && !string.IsNullOrEmpty(content.tooltip) && c.rect.Contains(Event.current.mousePosition))
				tooltip = content.tooltip;
			return c;
		}

		/// <summary>Records a control in draw order whose rect Place gives later (a window, measured after its layout).</summary>
		internal static Control Record(string kind, GUIContent content)
		{
			Control c = new Control { kind = kind, text = TextOf(content), enabled = enabled };
			recording.Add(c);
			return c;
		}

		/// <summary>Gives a recorded control its rect; one of no width or height, or one that the open groups and areas
		/// clip away wholly, is dropped, as the mouse can't hit it.</summary>
		internal static void Place(Control c, Rect local)
		{
			Rect r = new Rect(local.x + offset.x, local.y + offset.y, local.width, local.height);
			hidden = r.width <= 0 || r.height <= 0 || r.xMax < clip.x || r.x > clip.xMax || r.yMax < clip.y || r.y > clip.yMax;
			if (hidden)
			{
				recording.Remove(c);
				return;
			}
			float left = Math.Max(r.x, clip.x), top = Math.Max(r.y, clip.y);
			c.rect = new Rect(left, top, Math.Min(r.xMax, clip.xMax) - left, Math.Min(r.yMax, clip.yMax) - top);
		}

		internal static bool Clicked(string kind)
		{
			int i = recording.Count - 1;
			if (hidden || i != clickIndex || kind != clickKind || !enabled || Event.current.type != EventType.MouseUp) return false;
			clickIndex = -1;
			Event.current.Use();
			return true;
		}

		internal static bool Held(string kind)
		{
			int i = recording.Count - 1;
			return !hidden && i == holdIndex && kind == holdKind && enabled && Event.current.type != EventType.Ignore && Event.current.type != EventType.Used;
		}

		internal static string Typed(string text, int maxLength)
		{
			string t;
			if (hidden || !enabled || !typed.TryGetValue(recording.Count - 1, out t)) return text;
			typed.Remove(recording.Count - 1);
			return maxLength >= 0 && t.Length > maxLength ? t.Substring(0, maxLength) : t;
		}

		internal static void PushOffset(Vector2 by)
		{
			offsets.Push(offset);
			clips.Push(clip);
			offset += by;
		}

		/// <summary>As PushOffset, and later controls are clipped to that size from there (a group or an area).</summary>
		internal static void PushOffset(Vector2 by, Vector2 size)
		{
			PushOffset(by);
			float x = Math.Max(clip.x, offset.x), y = Math.Max(clip.y, offset.y);
			clip = new Rect(x, y, Math.Max(0, Math.Min(clip.xMax, offset.x + size.x) - x), Math.Max(0, Math.Min(clip.yMax, offset.y + size.y) - y));
		}

		internal static void PopOffset()
		{
			if (offsets.Count > 0) offset = offsets.Pop();
			if (clips.Count > 0) clip = clips.Pop();
		}

		#endregion

		#region Controls

		public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image), skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, new GUIContent(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, new GUIContent(image), style); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", content, position); }

		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image), style); }
		/// <summary>True in the pass after the host clicked it.</summary>
		public static bool Button(Rect position, GUIContent content, GUIStyle style)
		{
			Record("Button", content, position);
			return Clicked("Button");
		}

		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return RepeatButton(position, new GUIContent(text), style); }
		/// <summary>True in every pass while the host holds it, and in the pass after a click.</summary>
		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style)
		{
			Record("RepeatButton", content, position);
			return Clicked("RepeatButton") || Held("RepeatButton");
		}

		/// <summary>Returns what the host typed into it (cut to maxLength), else the text given.</summary>
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			Record("TextField", new GUIContent(text), position);
			return Typed(text, maxLength);
		}

		/// <summary>As TextField; it is recorded with its text masked.</summary>
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			Record("PasswordField", new GUIContent(new string(maskChar, (password ?? "").Length)), position);
			return Typed(password, maxLength);
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		/// <summary>Recorded as a "Texture" named after the image; a null image is an error and draws nothing, as in Unity.</summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if (image == null)
			{
				Debug.LogError("Can't draw a null texture");
				return;
			}
			Record("Texture", new GUIContent(image), position);
		}

		/// <summary>Later controls are placed relative to the group's corner until EndGroup.</summary>
		public static void BeginGroup(Rect position) { PushOffset(new Vector2(position.x, position.y), new Vector2(position.width, position.height)); }
		public static void EndGroup() { PopOffset(); }

		/// <summary>Names the next control (kept as state; nothing takes keyboard focus).</summary>
		public static void SetNextControlName(string name) { nextControlName = name; }

		public static void FocusWindow(int windowID) { focusedWindow = windowID; }
		/// <summary>Windows are recorded in call order; nothing is drawn, so there is no front.</summary>
		public static void BringWindowToFront(int windowID) { }

		#endregion
	}
}
