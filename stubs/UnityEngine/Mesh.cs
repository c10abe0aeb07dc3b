// Part of the stand-in for the Unity engine: a 3D model; only its bounds are kept.
namespace UnityEngine
{
	/// <summary>A model's bounds.</summary>
	public class Mesh : Object
	{
		public Bounds bounds { get; set; }
	}
}
