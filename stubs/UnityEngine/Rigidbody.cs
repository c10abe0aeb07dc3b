// Part of the stand-in for the Unity engine: a rigid body (Unity's Rigidbody); state only, no simulation.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
	}
}
