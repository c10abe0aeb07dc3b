// Part of the stand-in for the Unity engine: the enums of the immediate-mode GUI (Unity's ScaleMode, TextAnchor, FontStyle, EventType).
namespace UnityEngine
{
	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public enum TextAnchor { UpperLeft = 0, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5 }

	public enum FontStyle { Normal = 0, Italic = 2 }

	public enum EventType { MouseDown = 0, MouseUp = 1, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Ignore = 11, Used = 12 }
}
