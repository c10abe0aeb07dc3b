// Part of the stand-in for the Unity engine: a size option of a GUILayout control (Unity's GUILayoutOption).
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal enum Kind { Width, Height, MinWidth }
		internal readonly Kind kind;
		internal readonly float value;

		internal GUILayoutOption(Kind kind, float value) { this.kind = kind; this.value = value; }
	}
}
