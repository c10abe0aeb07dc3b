// Part of the stand-in for the Unity engine: layout helpers (Unity's GUILayoutUtility).
namespace UnityEngine
{
	public static class GUILayoutUtility
	{
		/// <summary>Reserves room for the content in the current layout group and returns its (estimated) rect.</summary>
		public static Rect GetRect(GUIContent content, GUIStyle style) { return GUILayout.ReserveRect(content, style, null); }
		public static Rect GetRect(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUILayout.ReserveRect(content, style, options); }
	}
}
