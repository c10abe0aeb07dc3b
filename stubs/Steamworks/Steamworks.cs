// Stand-in for the Steam client library (Steamworks): the language setting and the user stats and
// achievements, kept in memory. Callbacks are queued and dispatched by SteamManager each frame.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamApps
	{
		/// <summary>The client's language: env STUB_STEAM_LANGUAGE, default "english".</summary>
		public static string GetCurrentGameLanguage()
		{
			// Steamworks reports the Steam client's language; this stub reads it from the
			// environment instead.
			string language = Environment.GetEnvironmentVariable("STUB_STEAM_LANGUAGE");
			return string.IsNullOrEmpty(language) ? "english" : language;
		}
	}

	public struct UserStatsReceived_t { }
	public struct UserStatsStored_t { }

	public class Callback<T>
	{
		public delegate void DispatchDelegate(T param);

		internal static readonly List<DispatchDelegate> handlers = new List<DispatchDelegate>();

		public static Callback<T> Create(DispatchDelegate func)
		{
			handlers.Add(func);
			return new Callback<T>();
		}

		internal static void Post()
		{
			SteamAPI.pending.Add(() => { foreach (DispatchDelegate handler in handlers.ToArray()) handler(default(T)); });
		}
	}

	public static class SteamAPI
	{
		internal static readonly List<Action> pending = new List<Action>();

		public static void RunCallbacks()
		{
			Action[] now = pending.ToArray();
			pending.Clear();
			foreach (Action action in now) action();
		}
	}

	public static class SteamUserStats
	{
		static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		static readonly HashSet<string> achievements = new HashSet<string>();

		public static bool RequestCurrentStats()
		{
			Callback<UserStatsReceived_t>.Post();
			return true;
		}

		public static bool StoreStats()
		{
			Callback<UserStatsStored_t>.Post();
			return true;
		}

		public static bool GetStat(string name, out int data)
		{
			return stats.TryGetValue(name, out data);
		}

		public static bool SetStat(string name, int data)
		{
			stats[name] = data;
			return true;
		}

		public static bool SetAchievement(string name)
		{
			achievements.Add(name);
			return true;
		}

		/// <summary>
		/// This stub always returns true, unlike Steamworks, which returns false for an achievement
		/// name it does not know.
		/// </summary>
		public static bool GetAchievement(string name, out bool achieved)
		{
			achieved = achievements.Contains(name);
			return true;
		}
	}
}
