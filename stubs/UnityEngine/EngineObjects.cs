// Part of the stand-in for the Unity engine: Engine's object model (components, messages, activation, destruction, cloning).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly string[] builtinTags = { "Untagged", "Respawn", "Finish", "EditorOnly", "MainCamera", "Player", "GameController" };
		internal static readonly HashSet<string> tags = new HashSet<string>(builtinTags);
		internal static bool building;
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		internal static readonly List<Action> pendingRefs = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Finds a message method (any visibility, most derived first) with that many parameters or fewer.</summary>
		static MethodInfo FindMethod(Type type, string name, int maxParams)
		{
			string key = type.FullName + "." + name + "/" + maxParams;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= maxParams) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message if the behaviour has it; an exception is logged, as Unity does.</summary>
		internal static object Send(MonoBehaviour mb, string message, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
			return m == null ? null : Invoke(mb, m, m.GetParameters().Length == args.Length ? args : new object[0]);
		}

		/// <summary>Calls a named method with the value when it takes one (StartCoroutine(name, value), Invoke).</summary>
		internal static object Call(MonoBehaviour mb, string method, object value, bool required)
		{
			MethodInfo m = FindMethod(mb.GetType(), method, 1);
			if (m == null)
			{
				if (required) Debug.LogError("Trying to call " + method + " on " + mb.GetType().Name + ", which has no such method.", mb);
				return null;
			}
			return Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			catch (ArgumentException e) { Debug.LogException(e); return null; }
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + type + " is not a component type.");
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(r.type) == null) AddComponent(go, r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			go.components.Add(c);
			Serializer.ApplyDefaults(c, 0);
			if (c is MonoBehaviour mb && !go.prefab)
			{
				if (building) pendingAwake.Add(mb);
				else Awaken(mb);
			}
			return c;
		}

		/// <summary>Awake then OnEnable, once the object is active.</summary>
		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed || mb.owner.prefab || !mb.owner.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.enabledFlag && Live(mb)) Send(mb, "OnEnable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b is MonoBehaviour mb && mb.awoken && Live(mb)) Send(mb, b.enabledFlag ? "OnEnable" : "OnDisable");
		}

		/// <summary>The object and the descendants whose activity follows it were activated or deactivated.</summary>
		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.prefab) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (active)
				{
					if (!mb.awoken) { if (!building) Awaken(mb); }
					else if (mb.enabledFlag) Send(mb, "OnEnable");
				}
				else
				{
					if (mb.awoken && mb.enabledFlag) Send(mb, "OnDisable");
					StopCoroutines(mb, null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeFlag) ActiveChanged(child.gameObject, active);
		}

		/// <summary>Destroys now: children first, then OnDisable/OnDestroy of each component.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				bool live = !go.prefab && go.activeInHierarchy;
				foreach (Component c in go.components.ToArray()) DestroyComponent(c, live);
				go.destroyed = true;
				go.transform.SetParentRaw(null);
				gameObjects.Remove(go);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
			else if (obj is Component c)
			{
				DestroyComponent(c, c.owner != null && !c.owner.prefab && c.owner.activeInHierarchy);
				if (c.owner != null) c.owner.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c, bool live)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (live && mb.awoken && mb.enabledFlag) Send(mb, "OnDisable");
				if (mb.awoken) Send(mb, "OnDestroy");
				StopCoroutines(mb, null);
				invokes.RemoveAll(i => i.target == (object)mb);
			}
			c.destroyed = true;
		}

		/// <summary>Live scene objects (or their components) of that type, in creation order.</summary>
		internal static List<Object> FindAll(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in gameObjects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				else foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		/// <summary>Components of that type on the object (and its children, skipping inactive ones unless
		/// includeInactive).</summary>
		internal static T[] Collect<T>(GameObject go, Type type, bool children, bool includeInactive) where T : class
		{
			List<T> found = new List<T>();
			CollectInto(found, go, type, children, includeInactive);
			return found.ToArray();
		}

		static void CollectInto<T>(List<T> found, GameObject go, Type type, bool children, bool includeInactive) where T : class
		{
			if (children && !includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c as T);
			if (children) foreach (Transform t in go.transform.children) CollectInto(found, t.gameObject, type, true, includeInactive);
		}

		/// <summary>Instantiate: a GameObject (or a component's GameObject) is cloned with its children and components,
		/// serialized fields copied and references into the original pointed at the clone; Awake/OnEnable follow at once.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) Serializer.CopyFields(pair.Key, pair.Value, map);
			clone.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				clone.transform.position = position.Value;
				clone.transform.rotation = rotation;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is MonoBehaviour mb)
				{
					if (building) pendingAwake.Add(mb);
					else Awaken(mb);
				}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.layer = source.layer;
			go.tag = source.tag;
			go.activeFlag = source.activeFlag;
			map[source] = go;
			foreach (Component c in source.components)
			{
				if (c.destroyed) continue;
				Component copy;
				if (c is Transform t)
				{
					copy = go.transform;
					go.transform.localPosition = t.localPosition;
					go.transform.localRotation = t.localRotation;
					go.transform.localScale = t.localScale;
				}
				else
				{
					copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.owner = go;
					go.components.Add(copy);
					if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
				}
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		/// <summary>A data reference: the scene object with that name (inactive ones too) as the wanted type, else the
		/// prefab at that Resources path.</summary>
		internal static object FindByName(string name, Type type)
		{
			foreach (GameObject go in gameObjects)
			{
				if (go.destroyed || go.name != name) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) return go;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			if (Resources.Exists(name))
			{
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform)) return Resources.Load(name, type);
				GameObject prefab = Resources.Load(name) as GameObject;
				if (prefab != null) return type == typeof(Transform) ? (object)prefab.transform : prefab;
			}
			Debug.LogWarning("No scene object or prefab '" + name + "' with a " + type.Name);
			return null;
		}
	}
}
