// Part of the stand-in for the Unity engine: player preferences, kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Preferences by key, in memory for the run; ints and strings are kept apart as in Unity.</summary>
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}
}
