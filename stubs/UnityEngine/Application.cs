// Stand-in for UnityEngine.Application: level switching goes to the PlayerLoop; the platform is Android, the game's target.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }
	public enum SystemLanguage { Korean = 23 }

	public static class Application
	{
		static readonly List<string> levels = new List<string>();
		static readonly string root = Path.Combine(Path.GetTempPath(), "ZombieSquad");

		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string unityVersion => "4.6.1f1";
		public static SystemLanguage systemLanguage => SystemLanguage.Korean;
		public static string persistentDataPath => Dir("persistent");
		public static string temporaryCachePath => Dir("cache");
		public static string dataPath => Dir("data");
		public static string streamingAssetsPath => Dir("StreamingAssets");
		static string Dir(string name) { string d = Path.Combine(root, name); Directory.CreateDirectory(d); return d; }

		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel => Index(loadedLevelName);
		static int Index(string name) { if (!levels.Contains(name)) levels.Add(name); return levels.IndexOf(name); }

		public static void LoadLevel(string name) { Index(name); PlayerLoop.pendingLevel = name; }
		/// <summary>
		/// Logs and sets Quitting instead of shutting the player down as Unity does.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Quitting = true; }
		public static bool Quitting { get; private set; }
		/// <summary>
		/// Only logs the URL; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
		/// <summary>
		/// Only logs the file name; Unity writes a PNG screenshot to that path.
		/// </summary>
		public static void CaptureScreenshot(string filename) => Debug.Log("Application.CaptureScreenshot " + filename);
	}
}
