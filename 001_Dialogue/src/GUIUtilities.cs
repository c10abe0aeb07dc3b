using UnityEngine;

/// <summary>
/// Small helpers for drawing the GUI: buttons, hotkeys, tooltips, styles and scrolling.
/// </summary>
public static class GUIUtilities
{
	/// <summary>Pixels scrolled for one step of the mouse wheel.</summary>
	public const float scrollSpeed = 20f;

	/// <summary>Sets whether the style stretches to the width and height of its area; returns the style.</summary>
	public static GUIStyle SetStretchWidthHeight(GUIStyle style, bool stretchWidth, bool stretchHeight)
	{
		style.stretchWidth = stretchWidth;
		style.stretchHeight = stretchHeight;
		return style;
	}

	/// <summary>A layout button with the given text.</summary>
	public static bool Button(string text)
	{
		return GUILayout.Button(text);
	}

	/// <summary>
	/// True in the frame the key is pressed. Key names as Unity's: "escape", "enter" (keypad),
	/// "return", or any KeyCode name.
	/// </summary>
	public static bool HotkeyRaw(string key)
	{
		KeyCode code;
		switch(key.ToLower())
		{
			case "escape": code = KeyCode.Escape; break;
			case "enter": code = KeyCode.KeypadEnter; break;
			case "return": code = KeyCode.Return; break;
			default: code = (KeyCode)System.Enum.Parse(typeof(KeyCode), key, true); break;
		}
		return Input.GetKeyDown(code);
	}

	/// <summary>Draws the text beside the mouse in the given style; an empty text draws nothing.</summary>
	public static void DrawTooltip(string text, GUIStyle style)
	{
		if(string.IsNullOrEmpty(text))
		{
			return;
		}
		Vector2 size = style.CalcSize(new GUIContent(text));
		// The mouse is in screen coordinates (origin bottom left), the GUI's origin is top left.
		Vector2 mouse = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		// Kept inside the screen, to the lower right of the pointer where there is room.
		float x = Mathf.Min(mouse.x + 16f, Screen.width - size.x);
		float y = Mathf.Min(mouse.y + 16f, Screen.height - size.y);
		GUI.Label(new Rect(x, y, size.x, size.y), text, style);
	}

	/// <summary>Adds the mouse wheel's movement of this GUI event to a scroll position.</summary>
	public static void ApplyMouseScroll(ref Vector2 scroll)
	{
		if(Event.current.type == EventType.ScrollWheel)
		{
			scroll.y += Event.current.delta.y * scrollSpeed;
			Event.current.Use();
		}
	}
}
