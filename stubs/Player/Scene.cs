// Stand-in for Unity's scenes: each scene is a text file in Scenes/ listing its root objects and their components.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class Scene
	{
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Scenes");

		static Scene()
		{
			Assembly game = Assembly.Load("Assembly-CSharp");
			foreach (AssemblyName r in game.GetReferencedAssemblies()) Assembly.Load(r);
		}

		public static string[] Names() => Array.ConvertAll(Directory.GetFiles(Folder, "*.txt"), f => Path.GetFileNameWithoutExtension(f));

		// Opens a scene as the first level: one frame switches to it, the next starts its behaviours.
		public static void Open(string name)
		{
			PlayerLoop.SceneLoader = Load;
			Application.LoadLevel(name);
			PlayerLoop.Frames(2);
		}

		// The scene's file lists its root objects (format: UnityEngine.SceneFile); they wake in file order once it is read.
		public static void Load(string name)
		{
			string file = Path.Combine(Folder, name + ".txt");
			if (!File.Exists(file)) { Debug.LogError("Scene not found: " + file); return; }
			foreach (GameObject root in SceneFile.Build(file)) root.SetActive(true);
		}
	}
}
