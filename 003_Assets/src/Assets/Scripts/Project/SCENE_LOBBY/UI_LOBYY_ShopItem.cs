/*
 * Holds the label and sprite references for a shop entry; Start and Update do nothing.
 */
using UnityEngine;

public class UI_LOBYY_ShopItem : MonoBehaviour {

    public UILabel _Price;
    public UISprite _ItemSprite;
    public UILabel _Own;
    public UILabel _Title;
    	
    void Start () 
    { 
       
    }
	
	
    void Update () 
    {

    }
}
