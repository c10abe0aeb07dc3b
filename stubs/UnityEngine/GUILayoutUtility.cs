// Part of the stand-in for the Unity engine: layout helpers (Unity's GUILayoutUtility).
namespace UnityEngine
{
	public static class GUILayoutUtility
	{
		/// <summary>Reserves room for the content in the current layout group and returns its (estimated) rect.</summary>
		public static Rect GetRect(GUIContent content, GUIStyle style) { return GUILayout.Reserve(content, style, null); }
	}
}
