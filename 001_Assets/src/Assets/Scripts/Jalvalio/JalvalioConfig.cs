/*
 * Keeps the server connection settings in static fields with get and set pairs. JalvalioRequest
 * builds its URL from the host and port, and Log.d prints only while debug is on.
 */
namespace Jalvalio
{
	/// <summary>
	/// 서버 접속 설정
	/// </summary>
	public static class JalvalioConfig
	{
		private static bool mDebug = false;
		private static int mDefaultSecretLevel = 0;
		/// <summary>
		/// These defaults hold until setServerHost or setServerPort is called. send reads them on
		/// every request, so a change affects only requests sent after it.
		/// </summary>
		private static string mServerHost = "127.0.0.1";
		private static int mServerPort = 8080;

		public static void setDebug(bool debug) { mDebug = debug; }
		public static bool isDebug() { return mDebug; }
		public static void setDefaultSecretLevel(int level) { mDefaultSecretLevel = level; }
		public static int getDefaultSecretLevel() { return mDefaultSecretLevel; }
		public static void setServerHost(string host) { mServerHost = host; }
		public static string getServerHost() { return mServerHost; }
		public static void setServerPort(int port) { mServerPort = port; }
		public static int getServerPort() { return mServerPort; }
	}
}
