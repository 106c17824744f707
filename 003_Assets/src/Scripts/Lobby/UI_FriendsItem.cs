/*
 * Holds the level and name labels of one friend list item.
 */
using UnityEngine;

public class UI_FriendsItem : MonoBehaviour {
	public UILabel _Level;
	public UILabel _Name;
}
