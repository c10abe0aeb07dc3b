// Part of the stand-in for the Unity engine: a font; nothing is drawn.
namespace UnityEngine
{
	/// <summary>A font, known by name.</summary>
	public class Font : Object
	{
	}
}
