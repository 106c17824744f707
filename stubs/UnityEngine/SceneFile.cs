// Host code of the UnityEngine stand-in (not Unity API): builds the objects a scene or prefab description lists, as the
// Unity editor would have saved them. The Player's scenes (stubs/Player/Scenes) and prefabs (stubs/Player/Prefabs) use it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class SceneFile
	{
		// "name: Type, Type" a line, "parent/child: Type" a child, "-parent/child: Type" a child saved switched off;
		// "path.field = value" fills a component field as the editor would (value: a path for a GameObject or component
		// field, or a prefab's path (stubs/Player/Prefabs) where the file lists no such object; a render texture asset's
		// name for a blank one; paths joined by ',' for an array or list; else a literal); "Type+" marks a component
		// whose empty widget and object fields are then filled as its prefab holds them (Fill); '#' starts a comment.
		// Returns the root objects, inactive: the caller wakes them.
		public static List<GameObject> Build(string file)
		{
			var made = new Dictionary<string, GameObject>();
			var roots = new List<GameObject>();
			var fill = new List<Component>();
			var off = new List<GameObject>();
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				int eq = line.IndexOf('='), colon = line.IndexOf(':');
				if (eq > 0 && (colon < 0 || eq < colon)) { Set(made, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()); continue; }
				string[] parts = line.Split(':', 2);
				string path = parts[0].Trim().TrimStart('-');
				GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				if (path.Contains('/')) go.transform.SetParent(made[path.Substring(0, path.LastIndexOf('/'))].transform, false);
				else { go.SetActive(false); roots.Add(go); }
				if (parts[0].Trim().StartsWith('-')) off.Add(go);
				made[path] = go;
				if (parts.Length < 2) continue;
				foreach (string entry in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				{
					Type type = PlayerLoop.FindType(entry.TrimEnd('+'));
					if (type == null) Debug.LogError(Path.GetFileName(file) + ": no component type " + entry);
					else if (entry.EndsWith('+')) fill.Add(go.AddComponent(type));
					else go.AddComponent(type);
				}
			}
			foreach (Component c in fill) Fill(c, 0);
			foreach (GameObject go in off) go.SetActive(false);
			return roots;
		}

		static void Set(Dictionary<string, GameObject> made, string target, string value)
		{
			int dot = target.LastIndexOf('.');
			string field = target.Substring(dot + 1);
			var found = new List<(Component owner, FieldInfo f)>();
			foreach (Component c in made[target.Substring(0, dot)].GetComponents(typeof(Component)))
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) { found.Add((c, f)); break; }
			if (found.Count == 0) { Debug.LogError("Scene: no field " + target); return; }
			// a name that two components have (UIImageButton.target, UIButtonMessage.target): the one whose type takes the value
			var values = found.ConvertAll(x => Value(made, x.f.FieldType, value));
			int i = Math.Max(0, values.FindIndex(v => v != null));
			found[i].f.SetValue(found[i].owner, values[i]);
		}

		static object Value(Dictionary<string, GameObject> made, Type ft, string value)
		{
			Type element = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
			object[] items = element == null ? null : Array.ConvertAll(value.Split(','), p => Ref(made, element, p.Trim()));
			return ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) ? Ref(made, ft, value)
				: ft.IsArray ? ToArray(element, items)
				: element != null ? Activator.CreateInstance(ft, ToArray(element, items))
				: ft.IsEnum ? Enum.Parse(ft, value)
				: Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture);
		}

		static object Ref(Dictionary<string, GameObject> made, Type type, string path)
		{
			if (type == typeof(RenderTexture)) return new RenderTexture(256, 256, 24, RenderTextureFormat.ARGB32) { name = path };
			if (!made.TryGetValue(path, out GameObject go) && (go = Resources.Load(path) as GameObject)?.transform.childCount == 0
				&& go.GetComponents(typeof(Component)).Length == 1) Debug.LogError("Scene: no object or prefab " + path);
			return type == typeof(GameObject) ? go : go.GetComponent(type);
		}

		static Array ToArray(Type element, object[] items)
		{
			Array a = Array.CreateInstance(element, items.Length);
			items.CopyTo(a, 0);
			return a;
		}

		// A component as its prefab holds it: each empty widget or object field (public, declared in the game's scripts;
		// each empty element of an array made with its length) gets the child named after it (name + index for an element),
		// made if the file has none, holding that widget; a game component there is filled the same way, two levels deep.
		static Component Fill(Component c, int depth)
		{
			for (Type t = c.GetType(); t != null && t.Assembly.GetName().Name == "Assembly-CSharp"; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsArray && f.GetValue(c) is Array a)
					{
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) == null && Part(c.gameObject, f.FieldType.GetElementType(), f.Name + i, depth) is object part) a.SetValue(part, i);
					}
					else if (f.GetValue(c) == null && Part(c.gameObject, f.FieldType, f.Name, depth) is object part) f.SetValue(c, part);
				}
			return c;
		}

		static object Part(GameObject parent, Type type, string name, int depth)
		{
			bool game = type.Assembly.GetName().Name == "Assembly-CSharp";
			if (type != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(type) && (!game || depth < 2))) return null;
			GameObject go = parent.transform.Find(name)?.gameObject;
			if (go == null) (go = new GameObject(name)).transform.SetParent(parent.transform, false);
			if (type == typeof(GameObject)) return go;
			Component c = go.GetComponent(type);
			return game ? Fill(c ?? go.AddComponent(type), depth + 1) : c ?? go.AddComponent(type);
		}
	}
}
