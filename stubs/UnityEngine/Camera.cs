// Part of the stand-in for the Unity engine: a camera (Unity's Camera); it keeps its settings and casts rays, nothing is drawn.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		/// <summary>The viewport in normalized screen coordinates.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The enabled camera tagged "MainCamera", else the first enabled camera, else null.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
				{
					if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect { get { Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1f; } }

		/// <summary>The ray from the camera through a screen point (pixels, origin bottom left). It hits what the host
		/// named as being under the pointer when the ray was made (Physics.hitName), even if it is cast later.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Ray ray = Through(position);
			ray.pointedAt = Physics.hitName;
			ray.throughScreen = true;
			return ray;
		}

		Ray Through(Vector3 position)
		{
			Rect p = pixelRect;
			float nx = p.width > 0 ? (position.x - p.x) / p.width * 2f - 1f : 0f;
			float ny = p.height > 0 ? (position.y - p.y) / p.height * 2f - 1f : 0f;
			Transform t = transform;
			if (orthographic)
			{
				Vector3 local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, nearClipPlane);
				return new Ray(t.position + t.rotation * local, t.rotation * Vector3.forward);
			}
			float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = new Vector3(nx * tan * aspect, ny * tan, 1f);
			return new Ray(t.position, t.rotation * dir);
		}
	}
}
