/*
 * Singleton that holds the message popup object which message items open.
 */
using UnityEngine;

public class UI_MESSAGE : MonoSingleton<UI_MESSAGE> {

	public GameObject _UI_MESSAGE_POPUP;

	void Start () {
	}
	
	void Update () {
	}
}
