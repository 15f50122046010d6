// Stands in for the Unity engine: Debug writes its messages to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string kind, object message)
		{
			Console.Out.WriteLine(kind + (message == null ? "Null" : message.ToString()));
			Console.Out.Flush();
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		internal static void LogException(Exception exception) { Write("Exception: ", exception); }
	}
}
