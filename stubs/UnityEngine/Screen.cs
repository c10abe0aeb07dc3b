// Part of the stand-in for the Unity engine: the screen, 1024x768.
namespace UnityEngine
{
	/// <summary>A 1024x768 screen that offers that one resolution.</summary>
	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static bool showCursor = true;
		public static Resolution[] resolutions { get { return new[] { new Resolution { width = 1024, height = 768 } }; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}

		internal static void Reset() { width = 1024; height = 768; showCursor = true; }
	}
}
