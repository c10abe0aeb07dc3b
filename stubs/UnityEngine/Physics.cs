// Part of the stand-in for the Unity engine: ray casts and overlap tests (Unity's Physics) without a physics engine.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		/// <summary>
		/// Set by the host ("hit NAME"): the name of the scene object under the mouse (null: nothing). A ray cast hits
		/// the enabled colliders of the live GameObjects with that name (within the layer mask), and nothing else; a ray
		/// from Camera.ScreenPointToRay uses the name that was set when the ray was made.
		/// </summary>
		public static string hitName;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			RaycastHit[] hits = RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers);
			hitInfo = new RaycastHit();
			if (hits.Length == 0) return false;
			hitInfo = hits[0];
			foreach (RaycastHit h in hits)
				if (h.distance < hitInfo.distance) hitInfo = h;
			return true;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			string target = ray.throughScreen ? ray.pointedAt : hitName;
			if (string.IsNullOrEmpty(target)) return hits.ToArray();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				GameObject go = c.gameObject;
				if (!c.enabled || go.name != target || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				RaycastHit hit;
				if (!c.Raycast(ray, out hit, maxDistance))
				{
					// The host says the pointer is over this object, whatever the camera set-up: a hit at its centre.
					Vector3 point = c.bounds.center;
					hit = new RaycastHit();
					hit.m_Collider = c;
					hit.m_Point = point;
					hit.m_Distance = Vector3.Dot(point - ray.origin, ray.direction);
				}
				hits.Add(hit);
			}
			return hits.ToArray();
		}

		/// <summary>The enabled colliders (within the layer mask) whose transform position lies within radius of position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> result = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
			{
				GameObject go = c.gameObject;
				if (c.enabled && go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0
					&& (c.transform.position - position).sqrMagnitude <= radius * radius)
					result.Add(c);
			}
			return result.ToArray();
		}
	}
}
