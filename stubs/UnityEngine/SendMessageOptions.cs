// Part of the stand-in for the Unity engine: whether a message needs a receiver.
namespace UnityEngine
{
	/// <summary>Whether a sent message needs a receiver.</summary>
	public enum SendMessageOptions
	{
		RequireReceiver, DontRequireReceiver
	}
}
