// Part of the stand-in for the Unity engine: immediate drawing (Unity's Graphics); nothing is drawn.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
		/// <summary>The materials the frames were drawn through since the frame's rendering began (the stand-in's record).</summary>
		public static readonly System.Collections.Generic.List<Material> blits = new System.Collections.Generic.List<Material>();

		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { blits.Add(mat); }
	}
}
