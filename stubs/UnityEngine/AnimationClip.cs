// Part of the stand-in for the Unity engine: an animation; nothing moves.
namespace UnityEngine
{
	/// <summary>An animation's name and length in seconds.</summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}
}
