// Part of the stand-in for the Unity engine: a text file loaded through Resources.
namespace UnityEngine
{
	/// <summary>The text of a resource file (blank when no file provides it).</summary>
	public class TextAsset : Object
	{
		internal string content = "";
		public string text { get { return content; } }
	}
}
