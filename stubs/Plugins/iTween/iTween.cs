// Stand-in for iTween and iTweenPath: MoveTo puts the object at its end point at once.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInCirc }

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		// oncomplete in args never runs here, unlike iTween at the move's end.
		if (args["path"] is Vector3[] path && path.Length > 0) target.transform.position = path[path.Length - 1];
		else if (args["position"] is Vector3 p) target.transform.position = p;
	}
}

public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void OnEnable() => paths[pathName.ToLower()] = this;

	public static Vector3[] GetPath(string requestedName)
	{
		if (paths.TryGetValue(requestedName.ToLower(), out iTweenPath p) && p != null) return p.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}
}
