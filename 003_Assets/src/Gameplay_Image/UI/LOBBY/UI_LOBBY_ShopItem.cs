/*
 * Holds the inspector references for one shop entry's labels, sprite and item id, with no
 * behavior.
 */
using UnityEngine;

public class UI_LOBBY_ShopItem : MonoBehaviour {

	public UILabel _Price;
	public UISprite _ItemSprite;
	public UILabel _Own;
	public UILabel _Title;
	public int itemID;
	
	
	void Start () {
	}
	
	void Update () {
	}
}
