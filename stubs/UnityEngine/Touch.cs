// Part of the stand-in for the Unity engine: a finger on a touch screen (Unity's Touch); the desktop stand-in has none.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
}
