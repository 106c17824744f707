/*
 * Holds references to four squad info objects and has no behavior.
 */
using UnityEngine;

public class UI_LOBBY_SquadView : MonoBehaviour {

	public GameObject[] _SquadInfo = new GameObject[4];
	private int _SquadViewNum = -1;

	void Start () {
	}

	void Update () {
	}
}
