/*
 * Writes "[tag] msg" lines to the Unity console. d prints only when JalvalioConfig debug is on,
 * while e always prints.
 */
namespace Jalvalio.Utils
{
	public static class Log
	{
		public static void d(string tag, string msg) {
			if (JalvalioConfig.isDebug()) UnityEngine.Debug.Log("[" + tag + "] " + msg);
		}

		public static void e(string tag, string msg) {
			UnityEngine.Debug.LogError("[" + tag + "] " + msg);
		}
	}

	/// <summary>
	/// 예제의 Debug 별칭 대상
	/// </summary>
	public static class JalvalioDebug
	{
	}
}
