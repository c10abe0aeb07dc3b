// Part of the stand-in for the Unity engine: a sound; nothing is heard.
namespace UnityEngine
{
	/// <summary>A sound's name and length in seconds (a silent placeholder for missing audio).</summary>
	public class AudioClip : Object
	{
		public float length { get; set; }
	}
}
