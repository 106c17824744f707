// Stand-in for UnityEngine.Debug: writes to the console; a release build (isDebugBuild false).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild => false;
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("WARNING: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Console.Error.WriteLine("ERROR: " + message);
		public static void LogException(Exception e) => Console.Error.WriteLine("EXCEPTION: " + e);
	}
}
