// Part of the stand-in for the Unity engine: the phase of a touch (Unity's TouchPhase).
namespace UnityEngine
{
	public enum TouchPhase { Began = 0 }
}
