/*
 * Manages a lobby panel listing the user's talisman items: enabling it rebuilds the grid from the
 * user's item dictionary, clicking an entry selects it, and a single button equips or unequips the
 * selected talisman on the current character. Equip state is kept in two places that must stay in
 * step, the player's _talismanUID and the item's _useUID. Each change is applied locally first and
 * then queued to the server as command 10013. Reassigning selectUID is how the button is refreshed
 * after a change.
 */
using UnityEngine;

public class LobbyTalisman : MonoBehaviour 
{
	public GridItemAdder _gridItem;
	public GameObject _scrollView;
	public GameObject _equipBtn;

	/// <summary>
	/// -1 means nothing is selected, which hides the equip button.
	/// </summary>
	private int _selectUID = -1;

	public int selectUID
	{
		get{ return _selectUID ; }
		// Rewires the button on every assignment: a missing or negative UID hides it. An item
		// whose _useUID is above zero gets the unequip handler and label. Any other item gets the
		// equip handler and label.
		set{
			_selectUID = value ;
			if( _selectUID >= 0 )
			{
				if( UserDataMgr.instance.userGameInfo.GetItems().ContainsKey( _selectUID ) )
				{
					_equipBtn.SetActive( true );
					if( ( UserDataMgr.instance.userGameInfo.GetItems()[ _selectUID ] as TalismanItem )._useUID > 0 )
					{
						_equipBtn.GetComponent<UIButtonMessage>().target = gameObject;
						_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickUnEquip";
						_equipBtn.GetComponentInChildren< UILabel >().text = CSVLoader< GameTextTable >.instance.GetData()[ 60026 ].desc;
					}
					else
					{
						_equipBtn.GetComponent<UIButtonMessage>().target = gameObject;
						_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickEquip";
						_equipBtn.GetComponentInChildren< UILabel >().text = CSVLoader< GameTextTable >.instance.GetData()[ 60049 ].desc;
					}
				}
				else
				{
					_equipBtn.SetActive( false );
				}
			}
			else
			{
				_equipBtn.SetActive( false );
			}

		}
	}
	
	void OnClickEquip()
	{
		// The slot to change is found from the lobby's current character ID, not from the item.
		int 		charIndex	= UserDataMgr.instance.userGameInfo.GetPlayerIndex( LobbyChar.instance.curCharID ) ;
		int 		prevUID		= UserDataMgr.instance.userGameInfo.GetPlayer( charIndex )._talismanUID ;
		// Releases the talisman this character held before, so two items never point at the same
		// character.
		if( prevUID >= 0 && UserDataMgr.instance.userGameInfo.GetItems().ContainsKey( prevUID ) )
		{
			( UserDataMgr.instance.userGameInfo.GetItems()[ prevUID ] as TalismanItem )._useUID = 0 ;
		}
		UserDataMgr.instance.userGameInfo.GetPlayer( charIndex )._talismanUID = _selectUID ;
		( UserDataMgr.instance.userGameInfo.GetItems()[ _selectUID ] as TalismanItem )._useUID = LobbyChar.instance.curCharID ;
		// Self-assignment reruns the setter so the button now shows unequip.
		selectUID = _selectUID;
		string		_sendMsg	= string.Format( "{{\"Command\":10013, \"UserID\":\"{0}\", \"ITEMS\": [{{\"UID\":{1}, \"USEUID\":{2} }}]}}"
		                                        , UserDataMgr.instance.userInfo.userID, _selectUID, LobbyChar.instance.curCharID ) ;
		NordeRenProtocol.instance.AddReqMSG( _sendMsg ) ;
	}
	
	void OnClickUnEquip()
	{
		// Looks up the owner through the item's _useUID, so unequip works even when another
		// character holds it.
		if( ( UserDataMgr.instance.userGameInfo.GetItems()[ _selectUID ] as TalismanItem )._useUID > 0 )
		{
			int 		charIndex	= UserDataMgr.instance.userGameInfo.GetPlayerIndex( (UserDataMgr.instance.userGameInfo.GetItems()[ _selectUID ] as TalismanItem)._useUID ) ;
			UserDataMgr.instance.userGameInfo.GetPlayer( charIndex )._talismanUID = -1 ;
			
		}
		( UserDataMgr.instance.userGameInfo.GetItems()[ _selectUID ] as TalismanItem )._useUID = 0 ;
		string		_sendMsg	= string.Format( "{{\"Command\":10013, \"UserID\":\"{0}\", \"ITEMS\": [{{\"UID\":{1}, \"USEUID\":0 }}]}}"
		                                        , UserDataMgr.instance.userInfo.userID, _selectUID ) ;
		NordeRenProtocol.instance.AddReqMSG( _sendMsg ) ;
		
		selectUID = _selectUID;
	}

	void OnEnable()
	{
		OnRecvTalismanInfo() ;
	}

	void Update()
	{
		if( _scrollView )
		{
			// The collider's centre is offset by the negated local position, e.g. a position of
			// (120, -40) gives a centre of (-120, 40).
			_scrollView.GetComponent<BoxCollider>().center = new Vector3( -transform.localPosition.x, -transform.localPosition.y, 0 ) ;
		}
	}

	void OnClickItem( GameObject obj )
	{
        int count = _gridItem.transform.childCount;
		// Clears every entry's highlight so only the clicked one stays selected.
		for( int i = 0 ; i < count ; i ++ )
		{
            _gridItem.transform.GetChild(i).gameObject.GetComponent<LobbyTalismanItem>().selected = false;
		}
		
		obj.GetComponent<LobbyTalismanItem>().selected = true;
		selectUID = obj.GetComponent<LobbyTalismanItem>().itemID;
	}

	void OnRecvTalismanInfo()
	{
		if( _gridItem )
		{
			int count = _gridItem.transform.childCount;
			for( int i = 0 ; i < count ; i ++ )
			{
				// DestroyImmediate detaches the child at once, so index 0 is always the next one;
				// the count is read before the loop starts.
				DestroyImmediate( _gridItem.transform.GetChild( 0 ).gameObject );
			}

			foreach( var itemInfo in UserDataMgr.instance.userGameInfo.GetItems() )
			{
				if( itemInfo.Value.GetItemType() == ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN )
				{
					// Each talisman-type item gets one entry that routes clicks back to
					// OnClickItem.
					GameObject obj = _gridItem.addItem();
					obj.GetComponent<LobbyTalismanItem>().itemID = itemInfo.Key ;
                    obj.GetComponent<UIButtonMessage>().target = gameObject;
					obj.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
				}
			}
		}
	}
}
