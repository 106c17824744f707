/*
 * Holds an integer command number on a button's GameObject.
 */
using UnityEngine;

public class ButtonCommand : MonoBehaviour {
	public int command;
}
