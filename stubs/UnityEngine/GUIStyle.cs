// Part of the stand-in for the Unity engine: the look of a GUI control (Unity's GUIStyle); kept as state, sizes estimated.
using System;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyle
	{
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public RectOffset padding = new RectOffset();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public Vector2 contentOffset;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;
		public bool stretchHeight;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			normal = other.normal.Copy(); hover = other.hover.Copy(); active = other.active.Copy();
			border = Copy(other.border); padding = Copy(other.padding);
			font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap;
			contentOffset = other.contentOffset; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
		}

		static RectOffset Copy(RectOffset o) { return new RectOffset(o.left, o.right, o.top, o.bottom); }

		static GUIStyle noneStyle;
		/// <summary>The empty style (shared).</summary>
		public static GUIStyle none { get { return noneStyle ?? (noneStyle = new GUIStyle { name = "none" }); } }

		/// <summary>Estimated height of one line of text: the font size (13 when unset) and a little leading.</summary>
		public float lineHeight { get { return (fontSize > 0 ? fontSize : 13) * 1.3f; } }

		float CharWidth { get { return (fontSize > 0 ? fontSize : 13) * 0.55f; } }

		/// <summary>An estimate of the size the content needs: characters times an average width, or the image's size, plus padding.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			float w = 0, h = 0;
			if (content != null && !string.IsNullOrEmpty(content.text))
			{
				string[] lines = content.text.Split('\n');
				foreach (string line in lines) w = Math.Max(w, line.Length * CharWidth);
				h = lines.Length * lineHeight;
			}
			else if (content != null && content.image != null)
			{
				w = content.image.width; h = content.image.height;
			}
			w += padding.horizontal; h += padding.vertical;
			return new Vector2(fixedWidth > 0 ? fixedWidth : w, fixedHeight > 0 ? fixedHeight : h);
		}

		/// <summary>The estimated height of the content at the given width (wrapped when wordWrap is set).</summary>
		public float CalcHeight(GUIContent content, float width)
		{
			if (fixedHeight > 0) return fixedHeight;
			if (content == null || string.IsNullOrEmpty(content.text) || !wordWrap) return CalcSize(content).y;
			float inner = Math.Max(1f, width - padding.horizontal);
			int count = 0;
			foreach (string line in content.text.Split('\n'))
				count += Math.Max(1, (int)Math.Ceiling(line.Length * CharWidth / inner));
			return count * lineHeight + padding.vertical;
		}
	}
}
