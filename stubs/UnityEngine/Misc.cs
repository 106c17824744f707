// Stand-in for Unity's Resources/TextAsset (text from 003_Assets/src/Resources), AssetBundle, ScriptableObject, Screen, QualitySettings, Profiler, ParticleSystem and script attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(byte[] bytes) { this.bytes = bytes; }
		public byte[] bytes { get; }
		public string text => Encoding.UTF8.GetString(bytes);
	}
	public class AssetBundle : Object { }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string root;

		// A text asset is <path>.(csv|txt|json|xml|bytes) under 003_Assets/src/Resources; a prefab is built from its
		// description in stubs/Player/Prefabs/<path>.txt (the scene-file format, names matched ignoring case, as Unity does);
		// anything else is a blank placeholder chosen by the folder the game keeps such assets in (a prefab by default).
		public static Object Load(string path)
		{
			if (loaded.TryGetValue(path, out Object o)) return o;
			string file = null;
			foreach (string ext in new[] { ".csv", ".txt", ".json", ".xml", ".bytes" })
				if (File.Exists(Path.Combine(Root(), path + ext))) { file = Path.Combine(Root(), path + ext); break; }
			string name = Path.GetFileName(path);
			if (file != null) o = new TextAsset(File.ReadAllBytes(file));
			else if (path.StartsWith("Sound/")) o = new AudioClip();
			else if (path.StartsWith("Ani/")) o = new RuntimeAnimatorController();
			else if (path.StartsWith("Material/")) o = new Material((Shader)null);
			else if ((file = Prefab(path)) != null) o = Asset(SceneFile.Build(file)[0]);
			else o = Asset(new GameObject(name));
			o.name = name;
			return loaded[path] = o;
		}

		// A loaded prefab stays outside the scene: not found, not updated, its scripts asleep until it is instantiated.
		static GameObject Asset(GameObject g)
		{
			foreach (Transform t in g.transform.SelfAndDescendants()) PlayerLoop.objects.Remove(t.gameObject);
			g.SetActive(true);
			return g;
		}

		static string Prefab(string path)
		{
			string dir = Path.Combine(Root(), "..", "..", "..", "stubs", "Player", "Prefabs");
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, "*.txt", SearchOption.AllDirectories))
				if (string.Equals(Path.GetRelativePath(dir, f).Replace('\\', '/'), path + ".txt", StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		static string Root()
		{
			if (root != null) return root;
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Path.GetDirectoryName(SourceFile()) })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "003_Assets")))
						return root = Path.Combine(d.FullName, "003_Assets", "src", "Resources");
			return root = "Resources";
		}

		// This file's place in the tree, for builds whose output lies outside it (--artifacts-path)
		static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "") => path;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed here; Unity reports the size of the actual window or display.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
	}

	public static class QualitySettings
	{
		public static int masterTextureLimit { get; set; }
		public static int qualityLevel { get; private set; } = 3;
		public static void SetQualityLevel(int index) => qualityLevel = index;
	}

	public static class Profiler
	{
		public static int GetRuntimeMemorySize(Object o) => 0;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; } = true;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		/// <summary>
		/// Unity keeps this true after Stop while particles remain; here it turns false at once.
		/// </summary>
		public bool IsAlive(bool withChildren) => isPlaying;
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Method)] public sealed class RPC : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	// Imported by one script that calls nothing in it.
	public static class SceneManager { }
}
