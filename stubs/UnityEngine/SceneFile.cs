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
		// "name: Type, Type" a line, "parent/child: Type" a child; "path.field = value" fills a component field as the
		// editor would (value: a path for a GameObject or component field, paths joined by ',' for an array, else a literal);
		// '#' starts a comment. Returns the root objects, inactive: the caller wakes them.
		public static List<GameObject> Build(string file)
		{
			var made = new Dictionary<string, GameObject>();
			var roots = new List<GameObject>();
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Split('#')[0].Trim();
				if (line.Length == 0) continue;
				int eq = line.IndexOf('='), colon = line.IndexOf(':');
				if (eq > 0 && (colon < 0 || eq < colon)) { Fill(made, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim()); continue; }
				string[] parts = line.Split(':', 2);
				string path = parts[0].Trim();
				GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
				if (path.Contains('/')) go.transform.SetParent(made[path.Substring(0, path.LastIndexOf('/'))].transform, false);
				else { go.SetActive(false); roots.Add(go); }
				made[path] = go;
				if (parts.Length < 2) continue;
				foreach (string typeName in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
				{
					Type type = PlayerLoop.FindType(typeName);
					if (type == null) Debug.LogError(Path.GetFileName(file) + ": no component type " + typeName);
					else go.AddComponent(type);
				}
			}
			return roots;
		}

		static void Fill(Dictionary<string, GameObject> made, string target, string value)
		{
			int dot = target.LastIndexOf('.');
			string field = target.Substring(dot + 1);
			FieldInfo f = null;
			Component owner = null;
			foreach (Component c in made[target.Substring(0, dot)].GetComponents(typeof(Component)))
				for (Type t = c.GetType(); t != null && f == null; t = t.BaseType)
					if ((f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) != null) owner = c;
			if (f == null) { Debug.LogError("Scene: no field " + target); return; }
			object Ref(Type type, string p) => type == typeof(GameObject) ? made[p] : made[p].GetComponent(type);
			Type ft = f.FieldType;
			object v = ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) ? Ref(ft, value)
				: ft.IsArray ? ToArray(ft.GetElementType(), Array.ConvertAll(value.Split(','), p => Ref(ft.GetElementType(), p.Trim())))
				: ft.IsEnum ? Enum.Parse(ft, value)
				: Convert.ChangeType(value, ft, System.Globalization.CultureInfo.InvariantCulture);
			f.SetValue(owner, v);
		}

		static Array ToArray(Type element, object[] items)
		{
			Array a = Array.CreateInstance(element, items.Length);
			items.CopyTo(a, 0);
			return a;
		}
	}
}
