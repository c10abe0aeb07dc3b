// Part of the stand-in for the Unity engine: the driver that plays the engine's part (scene table and frame loop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The stand-in's own driver, called by the host and the tests: the scene table, loading, and one fixed-step frame
	/// at a time (LoadLevel, Start, mouse over, Update, delayed calls and coroutines, LateUpdate, rendering, OnGUI, end-of-frame coroutines,
	/// deferred Destroy, input, time).
	/// </summary>
	public static partial class Engine
	{
		/// <summary>Fixed step per frame, in unscaled seconds.</summary>
		public static float frameTime = 0.05f;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;

		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int loadedLevel = -1;
		internal static int pendingLevel = -1;
		static bool quitSent;

		/// <summary>Adds a scene to the build order; build() creates its objects (Awake/OnEnable wait until it returns).</summary>
		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

		/// <summary>Loads the named scene (null: scene 0) now, without OnLevelWasLoaded.</summary>
		public static void Start(string firstScene)
		{
			int index = firstScene == null ? 0 : scenes.FindIndex(s => s.Key == firstScene);
			if (index < 0 || index >= scenes.Count) throw new ArgumentException("No scene " + (firstScene ?? "0"));
			LoadScene(index, false);
		}

		/// <summary>Runs frames until that many unscaled seconds have passed or the game quits.</summary>
		public static void Run(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (!quit && Time.realtimeSinceStartup < end - frameTime / 2) Step();
		}

		/// <summary>One frame.</summary>
		public static void Step()
		{
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level, true);
			}
			foreach (MonoBehaviour mb in LiveBehaviours())
			{
				if (!Live(mb) || !mb.enabledFlag || mb.started) continue;
				mb.started = true;
				Send(mb, "Start");
			}
			MouseOver();
			Broadcast("Update", true);
			RunInvokes();
			ResumeCoroutines(false);
			Broadcast("LateUpdate", true);
			Render();
			GUI.BeginPass();
			Broadcast("OnGUI", true);
			GUI.EndPass();
			ResumeCoroutines(true);
			while (destroyQueue.Count > 0)
			{
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queued) if (o) DestroyNow(o);
			}
			Input.EndFrame();
			Time.frameCount++;
			Time.time += frameTime * Time.timeScale;
			Time.realtimeSinceStartup += frameTime;
			if (quit && !quitSent)
			{
				quitSent = true;
				Broadcast("OnApplicationQuit", false);
			}
		}

		/// <summary>For tests: destroys every object (kept ones too) and clears the scene table, PlayerPrefs, time and
		/// the stand-in's other state.</summary>
		public static void Reset()
		{
			foreach (GameObject go in gameObjects.ToArray()) if (go && go.transform.parent == null) DestroyNow(go);
			foreach (GameObject go in gameObjects)   // made by OnDestroy: gone without messages
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			gameObjects.Clear();
			scenes.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingAwake.Clear();
			pendingRefs.Clear();
			building = false;
			loadedLevel = pendingLevel = -1;
			quit = quitSent = false;
			frameTime = 0.05f;
			Time.time = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			PlayerPrefs.values.Clear();
			foreach (Object loaded in Resources.cache.Values)
				if (loaded is Component c) DestroyNow(c.gameObject);
				else if (loaded is GameObject prefab) DestroyNow(prefab);
			Resources.cache.Clear();
			Physics.hitName = null;
			mouseOver = null;
			visible.Clear();
			Graphics.blits.Clear();
			tags.Clear();
			tags.UnionWith(builtinTags);
			Screen.Reset();
			Random.Reset();
			Input.Reset();
			GUI.Reset();
		}

		/// <summary>Sets target's serialized fields from a JSON object (a GameObject takes component type names as keys).</summary>
		public static T Fill<T>(T target, string json) where T : class
		{
			Serializer.Fill(target, json, typeof(T).Name);
			return target;
		}

		static void LoadScene(int index, bool sendLoaded)
		{
			foreach (GameObject go in gameObjects.ToArray())
				if (go && go.transform.parent == null && !go.kept) DestroyNow(go);
			loadedLevel = index;
			building = true;
			try { scenes[index].Value(); }
			finally { building = false; }
			List<Action> refs = new List<Action>(pendingRefs);
			pendingRefs.Clear();
			foreach (Action resolve in refs) resolve();
			List<MonoBehaviour> woken = new List<MonoBehaviour>(pendingAwake);
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in woken) Awaken(mb);
			if (sendLoaded) foreach (MonoBehaviour mb in LiveBehaviours()) if (Live(mb)) Send(mb, "OnLevelWasLoaded", index);
		}

		/// <summary>Awoken behaviours of active scene objects, in creation order.</summary>
		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in gameObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) list.Add(mb);
			}
			return list;
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.owner != null && !mb.owner.prefab && !mb.owner.destroyed && mb.owner.activeInHierarchy; }

		/// <summary>Sends a message to every live behaviour; with onlyStarted, to enabled ones past Start.</summary>
		static void Broadcast(string message, bool onlyStarted)
		{
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (Live(mb) && (!onlyStarted || mb.enabledFlag && mb.started)) Send(mb, message);
		}
	}
}
