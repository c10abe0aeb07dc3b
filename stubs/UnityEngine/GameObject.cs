// Part of the stand-in for the Unity engine: the scene object that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A scene object: a name, a tag, a layer, an active flag and a list of components (the first is its Transform).</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		internal bool prefab;      // made by Resources.Load: never awake, never found
		internal bool kept;        // DontDestroyOnLoad
		string tagName = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			AddComponent(typeof(Transform));
			if (!prefab) Engine.gameObjects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public string tag
		{
			get { return tagName; }
			set { Engine.tags.Add(value); tagName = value; }
		}
		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { Transform p = transform.parent; return activeFlag && (p == null || p.gameObject.activeInHierarchy); }
		}
		/// <summary>Activating wakes and enables the components; deactivating disables them and stops their coroutines.</summary>
		public void SetActive(bool value)
		{
			if (value == activeFlag) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public Collider collider { get { return GetComponent(typeof(Collider)) as Collider; } }

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component[] GetComponents(Type type) { return Engine.Collect<Component>(this, type, false, false); }

		public Component GetComponentInChildren(Type type)
		{
			Component[] found = Engine.Collect<Component>(this, type, true, false);
			return found.Length > 0 ? found[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }
		public Component[] GetComponentsInChildren(Type type) { return Engine.Collect<Component>(this, type, true, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Engine.Collect<Component>(this, type, true, includeInactive); }
		public T[] GetComponentsInChildren<T>() where T : Component { return Engine.Collect<T>(this, typeof(T), true, false); }

		/// <summary>The active scene object with that name ("a/b" follows children).</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.gameObjects)
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[0]) continue;
				if (parts.Length == 1) return go;
				Transform t = go.transform.Find(name.TrimStart('/').Substring(parts[0].Length + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>Active scene objects with that tag; an undefined tag throws, as in Unity.</summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			if (!Engine.tags.Contains(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
			return Engine.gameObjects.FindAll(go => !go.destroyed && go.activeInHierarchy && go.tagName == tag).ToArray();
		}
	}

	/// <summary>The engine's own exception type.</summary>
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
