// Stand-in for Unity's scenes: each scene is a text file in Scenes/ listing its root objects and their components.
using System;
using System.IO;
using System.Reflection;
using System.Text;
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
			if (!File.Exists(file))
			{
				Debug.LogError("No description of scene " + name + " (" + file + "): its objects are not in the source"
					+ " (a mission's battle scene is reached through the tests, tests/InGame)");
				return;
			}
			foreach (GameObject root in SceneFile.Build(file)) root.SetActive(true);
		}

		// What the NGUI screens show: the text of each active label, the sprite a widget shows (a state, an icon) and the
		// path of each active button (an object that takes OnClick: send <path> OnClick clicks it), a toggle's state and
		// a button's sprite with it.
		public static string Show()
		{
			var text = new StringBuilder();
			foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
				if (go.transform.parent == null) Show(go.transform, go.name, text);
			return text.ToString();
		}

		static void Show(Transform t, string path, StringBuilder text)
		{
			GameObject go = t.gameObject;
			UILabel label = go.GetComponent<UILabel>();
			bool button = Array.Exists(go.GetComponents<MonoBehaviour>(), c => c.enabled && TakesClick(c.GetType()));
			if (button)
			{
				text.Append("  [" + path + "]");
				if (go.GetComponent<UIToggle>() is UIToggle toggle) text.Append(toggle.value ? " on" : " off");
				string sprite = go.GetComponent<UIImageButton>()?.normalSprite ?? go.GetComponent<UISprite>()?.spriteName;
				if (!string.IsNullOrEmpty(sprite)) text.Append(" (" + sprite + ")");
				text.Append(label != null && label.enabled ? " \"" + label.text + "\"\n" : "\n");
			}
			else if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) text.Append("  " + path + ": \"" + label.text + "\"\n");
			else if (go.GetComponent<UISprite>() is UISprite sprite && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) text.Append("  " + path + " (" + sprite.spriteName + ")\n");
			for (int i = 0; i < t.childCount; i++)
				if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), path + "/" + Name(t.GetChild(i)), text);
		}

		// A child's name in a path: name#n for the n-th of children that share a name (tiles made from one prefab).
		static string Name(Transform t)
		{
			int n = 0, same = 0;
			for (int i = 0; i < t.parent.childCount; i++)
				if (t.parent.GetChild(i).name == t.name) { same++; if (t.parent.GetChild(i) == t) n = same; }
			return same > 1 ? t.name + "#" + n : t.name;
		}

		// The active object at a path as show prints it (GameObject.Find's path, with name#n for the n-th of a name).
		public static GameObject Find(string path)
		{
			if (!path.Contains('#')) return GameObject.Find(path);
			string[] parts = path.Split('/');
			Transform at = GameObject.Find(parts[0])?.transform;
			for (int i = 1; i < parts.Length && at != null; i++)
			{
				string[] name = parts[i].Split('#');
				int n = name.Length > 1 && int.TryParse(name[1], out int k) ? k : 1;
				Transform next = null;
				for (int c = 0; c < at.childCount && next == null; c++)
					if (at.GetChild(c).name == name[0] && --n == 0) next = at.GetChild(c);
				at = next;
			}
			return at != null && at.gameObject.activeInHierarchy ? at.gameObject : null;
		}

		static bool TakesClick(Type type) => type != typeof(MonoBehaviour)
			&& (Array.Exists(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == "OnClick")
				|| TakesClick(type.BaseType));
	}
}
