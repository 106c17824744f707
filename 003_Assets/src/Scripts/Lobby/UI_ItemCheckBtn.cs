/*
 * Component with an empty per-frame Update, so it has no behaviour.
 */
using UnityEngine;

public class UI_ItemCheckBtn : MonoBehaviour {
	void Update()
	{
	}
}
