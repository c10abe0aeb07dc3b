// Part of the stand-in for the Unity engine: the base of colliders (Unity's Collider); no physics simulation.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		/// <summary>The world box of the collider: a point at the transform unless a subclass has a size.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		/// <summary>Casts the ray against this collider's box only.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float distance;
			if (!bounds.IntersectRay(ray, out distance) || distance > maxDistance) return false;
			hitInfo.m_Collider = this;
			hitInfo.m_Distance = distance;
			hitInfo.m_Point = ray.GetPoint(distance);
			return true;
		}
	}
}
