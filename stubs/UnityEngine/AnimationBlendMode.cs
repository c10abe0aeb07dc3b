// Part of the stand-in for the Unity engine: how an animation state mixes with others (Unity's AnimationBlendMode).
namespace UnityEngine
{
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
}
