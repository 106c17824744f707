/*
 * Shows one talisman row: setting itemID fills the icon and the name, level and use-level labels
 * from the user's items and TalismanTable, and selected toggles the highlight.
 */
using UnityEngine;

public class LobbyTalismanItem : MonoBehaviour 
{
	public UISprite _selectImage;
	public UISprite _talismanImage;
	public UILabel _name;
	public UILabel _level;
	public UILabel _useLevel;
	
	private bool _selected = false;
	private int _itemID = 0;
	
	public bool selected
	{
		get{ return _selected;}
		set{
			_selected = value;

			if( _selected )
			{
				_selectImage.gameObject.SetActive( true );
			}
			else
			{
				_selectImage.gameObject.SetActive( false );
			}
		}
	}
	
	public int itemID
	{
		get{ return _itemID;}
		set{
			_itemID = value;
			// A positive ID must map to a TalismanItem in the user's items. Its talisman ID picks
			// the pendant sprite, which is hidden when the atlas lacks it while the labels still
			// show. An ID of zero or less hides the icon and labels.
			if( _itemID > 0 )
			{
				_talismanImage.gameObject.SetActive( true );
				int talismanid = (UserDataMgr.instance.userGameInfo.GetItems()[ _itemID ] as TalismanItem )._talismanID ;
				if( _talismanImage.atlas.GetSprite( "pendant_" + talismanid.ToString() ) != null )
				{
					_talismanImage.spriteName = "pendant_" + talismanid.ToString() ;
				}
				else
				{
					_talismanImage.gameObject.SetActive( false );
				}

				_name.gameObject.SetActive( true );
				_level.gameObject.SetActive( true );
				_useLevel.gameObject.SetActive( true );
				int nameID = CSVLoader<TalismanTable>.instance.GetData()[talismanid]._name ;
				_name.text = CSVLoader<GameTextTable>.instance.GetData()[nameID].desc ;
				_level.text = CSVLoader<TalismanTable>.instance.GetData()[talismanid]._level.ToString() ;
				_useLevel.text = CSVLoader<TalismanTable>.instance.GetData()[talismanid]._use_level.ToString() ;
				
			}
			else
			{
				_talismanImage.gameObject.SetActive( false );
				_name.gameObject.SetActive( false );
				_level.gameObject.SetActive( false );
				_useLevel.gameObject.SetActive( false );
			}
		}
	}

	void Awake()
	{
		// Running both setters starts the row empty and unselected.
		itemID = 0;
		selected = false;
	}
}
