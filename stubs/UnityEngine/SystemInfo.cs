// Stand-in for UnityEngine.SystemInfo: the device this stand-in player runs on.
using System;

namespace UnityEngine
{
	public enum DeviceType { Handheld = 1 }

	public static class SystemInfo
	{
		public static string deviceModel => "Player stand-in";
		public static string deviceName => Environment.MachineName;
		/// <summary>
		/// A SHA-1 hex of the machine name, not Unity's hardware-based identifier.
		/// </summary>
		public static string deviceUniqueIdentifier => Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
		public static DeviceType deviceType => DeviceType.Handheld;
		public static string operatingSystem => Environment.OSVersion.ToString();
	}
}
