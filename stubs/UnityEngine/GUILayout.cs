// Part of the stand-in for the Unity engine: automatic GUI layout (Unity's GUILayout). Controls are recorded as by GUI,
// at approximate rects: a flow down (or across, in horizontal groups) from the top left of the current area.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUILayout
	{
		/// <summary>A layout group: its origin and available width (0: unknown, controls take their own width), cursor and extent.</summary>
		class Group
		{
			public bool horizontal, isArea;
			public float x, y, width, cx, cy, maxX, maxY;

			public Group(bool horizontal, float x, float y, float width)
			{
				this.horizontal = horizontal; this.x = cx = maxX = x; this.y = cy = maxY = y; this.width = width;
			}

			public Rect Place(float w, float h)
			{
				Rect r = new Rect(cx, cy, w, h);
				if (horizontal) cx += w; else cy += h;
				maxX = Math.Max(maxX, r.xMax); maxY = Math.Max(maxY, r.yMax);
				return r;
			}

			/// <summary>The width left for the next control.</summary>
			public float Room { get { return width > 0 ? Math.Max(0, x + width - cx) : 0; } }
		}

		static readonly Stack<Group> groups = new Stack<Group>();

		internal static void ResetLayout()
		{
			groups.Clear();
			groups.Push(new Group(false, 0, 0, Screen.width) { isArea = true });
		}

		static Group Current
		{
			get { if (groups.Count == 0) ResetLayout(); return groups.Peek(); }
		}

		static float Option(GUILayoutOption[] options, GUILayoutOption.Kind kind, float otherwise)
		{
			if (options != null)
				foreach (GUILayoutOption o in options)
					if (o != null && o.kind == kind) otherwise = kind == GUILayoutOption.Kind.MinWidth ? Math.Max(otherwise, o.value) : o.value;
			return otherwise;
		}

		static bool Has(GUILayoutOption[] options, GUILayoutOption.Kind kind)
		{
			if (options != null)
				foreach (GUILayoutOption o in options)
					if (o != null && o.kind == kind) return true;
			return false;
		}

		/// <summary>Reserves the rect of a control in the current group: its estimated size, stretched across a vertical group.</summary>
		internal static Rect Reserve(GUIContent content, GUIStyle style, GUILayoutOption[] options)
		{
			if (style == null) style = GUIStyle.none;
			Group g = Current;
			Vector2 size = style.CalcSize(content);
			float w = size.x;
			if (!g.horizontal && style.stretchWidth && style.fixedWidth <= 0 && g.Room > 0) w = g.Room;
			if (style.wordWrap && g.Room > 0 && w > g.Room) w = g.Room;
			w = Option(options, GUILayoutOption.Kind.Width, w);
			w = Option(options, GUILayoutOption.Kind.MinWidth, w);
			float h = Has(options, GUILayoutOption.Kind.Height) ? Option(options, GUILayoutOption.Kind.Height, 0) : style.CalcHeight(content, w);
			return g.Place(w, h);
		}

		static GUISkin skin { get { return GUI.skin; } }

		#region Controls

		public static void Label(string text, params GUILayoutOption[] options) { Label(new GUIContent(text), skin.label, options); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image), skin.label, options); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(text), style, options); }
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) { Label(new GUIContent(image), style, options); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Reserve(content, style, options), content, style); }

		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(new GUIContent(text), style, options); }
		public static void Box(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { GUI.Record("Box", content, Reserve(content, style, options)); }

		public static bool Button(string text, params GUILayoutOption[] options) { return Button(new GUIContent(text), skin.button, options); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(text), style, options); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Reserve(content, style, options), content, style); }

		/// <summary>Moves the cursor on by pixels along the current group.</summary>
		public static void Space(float pixels)
		{
			Group g = Current;
			if (g.horizontal) g.Place(pixels, 0); else g.Place(0, pixels);
		}

		/// <summary>Takes no room: the layout is approximate.</summary>
		public static void FlexibleSpace() { }

		#endregion

		#region Groups, areas, scroll views, windows

		public static void BeginHorizontal(params GUILayoutOption[] options) { BeginGroup(true, GUIStyle.none, options); }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { BeginGroup(true, style, options); }
		public static void EndHorizontal() { EndGroup(); }
		public static void BeginVertical(params GUILayoutOption[] options) { BeginGroup(false, GUIStyle.none, options); }
		public static void EndVertical() { EndGroup(); }

		static void BeginGroup(bool horizontal, GUIStyle style, GUILayoutOption[] options)
		{
			Group parent = Current;
			float width = Option(options, GUILayoutOption.Kind.Width, parent.Room);
			Group g = new Group(horizontal, parent.cx, parent.cy, width);
			g.maxX = g.x + Option(options, GUILayoutOption.Kind.MinWidth, 0);
			g.maxY = g.y + Option(options, GUILayoutOption.Kind.Height, 0);
			if (Has(options, GUILayoutOption.Kind.Width)) g.maxX = g.x + width;
			groups.Push(g);
		}

		/// <summary>Closes a group: the parent's cursor moves past what it held.</summary>
		static void EndGroup()
		{
			if (groups.Count < 2 || Current.isArea) return;
			Group g = groups.Pop();
			Current.Place(g.maxX - g.x, g.maxY - g.y);
		}

		public static void BeginArea(Rect screenRect) { BeginArea(screenRect, GUIStyle.none); }
		public static void BeginArea(Rect screenRect, GUIStyle style)
		{
			GUI.PushOffset(new Vector2(screenRect.x, screenRect.y), new Vector2(screenRect.width, screenRect.height));
			groups.Push(new Group(false, 0, 0, screenRect.width) { isArea = true });
		}
		/// <summary>Closes the innermost area (and any group left open in it).</summary>
		public static void EndArea()
		{
			while (groups.Count > 1 && !Current.isArea) groups.Pop();
			if (groups.Count > 1) { groups.Pop(); GUI.PopOffset(); }
		}

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return BeginScrollView(scrollPosition, GUIStyle.none, GUIStyle.none, options); }
		/// <summary>A vertical group whose content is shifted by the scroll position; the position is returned unchanged (nobody drags).</summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle horizontalScrollbar, GUIStyle verticalScrollbar, params GUILayoutOption[] options)
		{
			BeginGroup(false, GUIStyle.none, options);
			Group g = Current;
			g.x = g.cx = g.maxX = g.x - scrollPosition.x;
			g.y = g.cy = g.maxY = g.y - scrollPosition.y;
			return scrollPosition;
		}
		public static void EndScrollView() { EndGroup(); }

		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return Window(id, screenRect, func, new GUIContent(text), skin.window, options); }
		/// <summary>Records the window, runs its function with controls placed inside it, and returns the rect grown to fit them:
		/// the window is measured after its layout.</summary>
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, GUIContent content, GUIStyle style, params GUILayoutOption[] options)
		{
			GUI.Control window = GUI.Record("Window", content);
			const float titleHeight = 20f;
			GUI.PushOffset(new Vector2(screenRect.x, screenRect.y));
			Group g = new Group(false, 0, titleHeight, Option(options, GUILayoutOption.Kind.Width, screenRect.width)) { isArea = true };
			groups.Push(g);
			try
			{
				func(id);
			}
			finally
			{
				while (groups.Count > 1 && groups.Peek() != g) groups.Pop();
				if (groups.Count > 1) groups.Pop();
				GUI.PopOffset();
			}
			Rect result = screenRect;
			result.width = Math.Max(screenRect.width, Option(options, GUILayoutOption.Kind.MinWidth, g.maxX));
			result.height = Math.Max(screenRect.height, Option(options, GUILayoutOption.Kind.Height, g.maxY));
			GUI.Place(window, result);
			return result;
		}

		#endregion

		#region Options

		public static GUILayoutOption Width(float width) { return new GUILayoutOption(GUILayoutOption.Kind.Width, width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(GUILayoutOption.Kind.Height, height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(GUILayoutOption.Kind.MinWidth, minWidth); }

		#endregion
	}
}
