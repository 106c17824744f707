// Stand-in for NGUI's layout and tools (UIGrid, UICenterOnChild, UICamera, NGUITools).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	void Update() { if (repositionNow) Reposition(); }
	/// <summary>
	/// This stub only clears the flag, unlike NGUI's UIGrid, which also lays its children out.
	/// </summary>
	public void Reposition() { repositionNow = false; }
}

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	public void Recenter()
	{
		centeredObject = null;
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf) { centeredObject = t.gameObject; break; }
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	void Awake() { if (currentCamera == null) currentCamera = GetComponent<Camera>(); }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
