// Part of the stand-in for the Unity engine: the messages of the pointer and of rendering (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Engine
	{
		static GameObject mouseOver;
		static readonly HashSet<Renderer> visible = new HashSet<Renderer>();

		/// <summary>OnMouseExit/OnMouseEnter when the object under the pointer (the one named by Physics.hitName, with an
		/// enabled collider) changes.</summary>
		static void MouseOver()
		{
			GameObject now = null;
			if (!string.IsNullOrEmpty(Physics.hitName))
				foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
					if (c.enabled && c.gameObject.name == Physics.hitName && c.gameObject.activeInHierarchy) { now = c.gameObject; break; }
			if (now == mouseOver) return;
			GameObject old = mouseOver;
			mouseOver = now;
			if (old) SendTo(old, "OnMouseExit");
			if (now) SendTo(now, "OnMouseEnter");
		}

		/// <summary>After LateUpdate: a renderer that was seen and no longer is (disabled, or no enabled camera) sends
		/// OnBecameInvisible; each enabled camera passes its frame through the OnRenderImage of its object's behaviours.</summary>
		static void Render()
		{
			Graphics.blits.Clear();
			List<Camera> cameras = new List<Camera>();
			foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
				if (c.enabled && c.gameObject.activeInHierarchy) cameras.Add(c);
			foreach (Renderer r in Object.FindObjectsOfType(typeof(Renderer)))
			{
				if (r.enabled && cameras.Count > 0) visible.Add(r);
				else if (visible.Remove(r)) SendTo(r.gameObject, "OnBecameInvisible");
			}
			visible.RemoveWhere(r => !r);
			foreach (Camera camera in cameras)
			{
				RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
				foreach (Component c in camera.gameObject.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || !Live(mb) || !mb.enabledFlag || !mb.started || FindMethod(mb.GetType(), "OnRenderImage", 2) == null) continue;
					RenderTexture destination = new RenderTexture(Screen.width, Screen.height, 24);
					Send(mb, "OnRenderImage", source, destination);
					source = destination;
				}
			}
		}

		static void SendTo(GameObject go, string message)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && Live(mb)) Send(mb, message);
		}
	}
}
