// Part of the stand-in for the Unity engine: immediate drawing (Unity's Graphics); nothing is drawn.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void DrawMeshNow(Mesh mesh, Vector3 position, Quaternion rotation) { }
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}
}
