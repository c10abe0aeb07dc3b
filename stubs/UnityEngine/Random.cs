// Part of the stand-in for the Unity engine: random numbers, seeded by env STUB_RANDOM_SEED when set.
using System;

namespace UnityEngine
{
	/// <summary>Random numbers; the env setting STUB_RANDOM_SEED makes runs repeatable.</summary>
	public static class Random
	{
		static System.Random rng = Create();

		internal static System.Random Create()
		{
			string seed = Environment.GetEnvironmentVariable("STUB_RANDOM_SEED");
			return int.TryParse(seed, out int s) ? new System.Random(s) : new System.Random();
		}
		internal static void Reset() { rng = Create(); }

		/// <summary>min inclusive, max exclusive (min when they are equal).</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>min and max inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static float value { get { return (float)rng.NextDouble(); } }
	}
}
