// Part of the stand-in for the Unity engine: game time, advanced a fixed step per frame by Engine.
namespace UnityEngine
{
	/// <summary>Frame time: Engine.frameTime per frame, scaled by timeScale for deltaTime and time.</summary>
	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float deltaTime { get { return Engine.frameTime * timeScale; } }
	}
}
