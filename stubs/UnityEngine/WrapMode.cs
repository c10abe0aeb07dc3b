// Part of the stand-in for the Unity engine: what an animation does at its end (Unity's WrapMode).
namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2, Default = 0, ClampForever = 8 }
}
