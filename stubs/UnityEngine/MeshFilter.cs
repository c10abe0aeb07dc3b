// Part of the stand-in for the Unity engine: holds the mesh of an object (Unity's MeshFilter).
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}
}
