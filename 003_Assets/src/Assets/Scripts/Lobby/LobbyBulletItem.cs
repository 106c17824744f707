/*
 * Grid entry for one bullet. Setting itemID picks one of four sprites for the matching
 * E_GAMEITEM_TYPE value and hides the image for any other ID. Setting selected shows or hides the
 * highlight sprite.
 */
using UnityEngine;

public class LobbyBulletItem : MonoBehaviour 
{
	public		UILabel						_name;
	public		UISprite					_bulletImage;
	public		UISprite					_selectImage;
	
	/// <summary>
	/// Stored as a raw int; the setter casts it to E_GAMEITEM_TYPE only to choose the sprite.
	/// </summary>
	int										_itemID;
	bool									_selected			= false;
	
	
	public int itemID
	{
		get { return _itemID; }
		set 
		{
			_itemID = value;
			
			switch( (E_GAMEITEM_TYPE)_itemID )
			{
				case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_FIRE_BOX:
					_bulletImage.gameObject.SetActive( true );
					_bulletImage.spriteName = "bullet_small2";
					break;
				case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_ICE_BOX:
					_bulletImage.gameObject.SetActive( true );
					_bulletImage.spriteName = "bullet_small3";
					break;
				case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_THUNDER_BOX:
					_bulletImage.gameObject.SetActive( true );
					_bulletImage.spriteName = "bullet_small1";
					break;
				case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_POISON_BOX:
					_bulletImage.gameObject.SetActive( true );
					_bulletImage.spriteName = "bullet_small4";
					break;
					
				default:
					_bulletImage.gameObject.SetActive( false );
					break;
			}
		}
	}
	
	public bool selected
	{
		get { return _selected; }
		set 
		{ 
			_selected = value;
			
			if( _selected == true )
				_selectImage.gameObject.SetActive( true );
			else
				_selectImage.gameObject.SetActive( false );
			
		}
	}
	
	void Awake()
	{
		// Runs both setters so the image and highlight match ID 0 and the unselected state before
		// any caller assigns an ID.
		itemID	= 0;
		selected = false;
	}
}
