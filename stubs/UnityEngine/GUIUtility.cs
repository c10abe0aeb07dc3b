// Part of the stand-in for the Unity engine: GUI helpers (Unity's GUIUtility).
namespace UnityEngine
{
	public static class GUIUtility
	{
		/// <summary>The clipboard (a string kept in memory); non-public, as in Unity, and reached by reflection.</summary>
		internal static string systemCopyBuffer { get; set; } = "";

		/// <summary>Scales GUI.matrix by scale around the pivot point.</summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1))
				* Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
