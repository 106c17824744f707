/*
 * Pairs a player controller with a character ID and holds no logic.
 */
using UnityEngine;

public class HelperData : MonoBehaviour 
{
	public PlayerController _playercontroller;
	public int _charID;
}
