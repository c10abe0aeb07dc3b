// Part of the stand-in for the Unity engine: a mesh renderer (Unity's MeshRenderer); nothing is drawn.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
