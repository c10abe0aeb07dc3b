// Part of the stand-in for the Unity engine: the running player, its scenes and quitting.
using System.IO;

namespace UnityEngine
{
	/// <summary>A desktop player. LoadLevel takes effect at the next frame; the scenes are Engine's scene table.</summary>
	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevel >= 0 ? Engine.scenes[Engine.loadedLevel].Key : ""; } }
		public static int levelCount { get { return Engine.scenes.Count; } }
		public static string dataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "Data"); } }
		/// <summary>A desktop player's address: its data folder, with no query.</summary>
		public static string absoluteURL { get { return "file://" + dataPath.Replace('\\', '/'); } }

		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= Engine.scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
			Engine.pendingLevel = index;
		}
		public static void LoadLevel(string name)
		{
			int index = Engine.scenes.FindIndex(s => s.Key == name);
			if (index < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			Engine.pendingLevel = index;
		}

		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>Only a web player has a page to talk to; here the call is logged.</summary>
		public static void ExternalEval(string script) { Debug.Log("ExternalEval: " + script); }
		public static void ExternalCall(string functionName, params object[] args) { Debug.Log("ExternalCall: " + functionName); }
	}
}
