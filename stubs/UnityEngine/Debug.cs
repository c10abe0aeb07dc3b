// Part of the stand-in for the Unity engine: the log, written to standard error.
using System;

namespace UnityEngine
{
	/// <summary>Writes log lines to standard error.</summary>
	public static class Debug
	{
		static void Write(string level, object message, Object context)
		{
			Console.Error.WriteLine(level + (message ?? "Null") + (context != null ? " [" + context.name + "]" : ""));
		}

		public static void Log(object message) { Write("", message, null); }
		public static void Log(object message, Object context) { Write("", message, context); }
		public static void LogWarning(object message) { Write("Warning: ", message, null); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message, context); }
		public static void LogError(object message) { Write("Error: ", message, null); }
		public static void LogError(object message, Object context) { Write("Error: ", message, context); }
		public static void LogException(Exception exception) { Write("Exception: ", exception, null); }
	}
}
