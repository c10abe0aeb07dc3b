// Part of the stand-in for the Unity engine: mouse and keyboard state (Unity's Input), set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Vector3 mouse;
		static readonly bool[] held = new bool[3];
		static readonly bool[] down = new bool[3];
		static readonly bool[] up = new bool[3];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		/// <summary>The mouse in screen pixels, origin bottom left.</summary>
		public static Vector3 mousePosition { get { return mouse; } }

		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && held[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && down[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && up[button]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>A desktop: no touches.</summary>
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		// The host's side.
		public static void SetMousePosition(Vector3 position) { mouse = position; }
		/// <summary>Button goes down this frame and stays held until ReleaseMouse.</summary>
		public static void PressMouse(int button) { down[button] = true; held[button] = true; }
		/// <summary>Button goes up this frame.</summary>
		public static void ReleaseMouse(int button) { up[button] = true; held[button] = false; }
		/// <summary>Key goes down this frame.</summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		/// <summary>Called by the engine at the end of each frame: what went down or up is no longer new.</summary>
		public static void EndFrame()
		{
			for (int i = 0; i < 3; i++) down[i] = up[i] = false;
			keysDown.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			for (int i = 0; i < 3; i++) held[i] = false;
			mouse = Vector3.zero;
			Physics.hitName = null;
		}
	}
}
