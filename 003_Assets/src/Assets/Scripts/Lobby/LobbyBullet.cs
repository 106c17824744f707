/*
 * Lobby panel that lists four fixed bullet items in a grid and lets the player select one and
 * equip or unequip it on the current lobby character. Each rebuild wipes the grid, re-adds the
 * items and wires their clicks back to OnClickItem; a rebuild happens on enable and after each
 * equip action. OnClickItem sets the single equip button's label and handler by comparing the
 * selection with the character's current bullet. Equip and unequip send the same command and
 * differ only in the ABOX value.
 */
using UnityEngine;


public class LobbyBullet : MonoBehaviour 
{
	public GridItemAdder	_gridItem;
	public GameObject		_scrollView;
	public GameObject		_equipBtn;
	
	/// <summary>
	/// Item ID of the last clicked entry. 0 means nothing is selected, and both equip handlers skip
	/// sending when it is not positive.
	/// </summary>
	int						_selectItemID;
	
	void Start()
	{
		// The button stays hidden until an item is clicked, because it has no label or handler
		// until OnClickItem sets them.
		_equipBtn.SetActive( false );
	}
	
	void OnClickItem(GameObject obj)
	{
		// Clears the highlight on every grid entry so only the clicked one stays selected.
		for( int i = 0; i < _gridItem.transform.childCount; ++i )
			_gridItem.transform.GetChild(i).gameObject.GetComponent<LobbyBulletItem>().selected = false;
		
		obj.GetComponent<LobbyBulletItem>().selected = true;
		
		_selectItemID = obj.GetComponent<LobbyBulletItem>().itemID;
		
		_equipBtn.gameObject.SetActive( true );
		
		
		int idx = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex( MonoSingleton<LobbyChar>.instance.curCharID);
		int uid = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( idx )._uid;
		
		
		// Chooses the button's action: if the character's current bullet equals the clicked ID,
		// the button becomes unequip, otherwise equip. For example, with _bulletUID 1017, clicking
		// 1017 shows the label from text row 60026, and clicking 1016 shows the label from row
		// 60028.
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( idx )._bulletUID == _selectItemID )
		{
			_equipBtn.GetComponentInChildren<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[60026].desc;
			// The button click is routed by name through UIButtonMessage, so functionName must
			// match a method on this component.
			_equipBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
			_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickUnEquip";
		}
		else
		{
			_equipBtn.GetComponentInChildren<UILabel>().text = CSVLoader<GameTextTable>.instance.GetData()[60028].desc;
			_equipBtn.GetComponent<UIButtonMessage>().target = this.gameObject;
			_equipBtn.GetComponent<UIButtonMessage>().functionName = "OnClickEquip";
		}
	}
	
	void OnClickUnEquip()
	{
		if( _selectItemID > 0 )
		{
			int	idx		= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex( MonoSingleton<LobbyChar>.instance.curCharID);
			int uid		= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( idx )._uid;

			// Uses the same command as equip and echoes back all current stat values. ABOX is sent
			// as 0 here, while OnClickEquip sends the selected ID.
			string reqMSG = string.Format( "{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":{2}, \"SKILLLEVEL\":{3}, \"HEALTH\":{4}, \"ATTACK\":{5}, \"DEFENCE\":{6}, \"CRITICAL\":{7}, \"SPEED\":{8}, \"ABOX\":{9}}}",
			MonoSingleton<UserDataMgr>.instance.userInfo.userID,
			uid,
			
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._statPoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._skillLevel,
					
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._hpPoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._attackPoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._defensePoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._criticalPoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._speedPoint,
			0 );
			MonoSingleton<NordeRenProtocol>.instance.AddReqMSG( reqMSG );
		}
		
		// The selection is reset even when nothing was sent. The grid rebuild below then clears
		// every highlight and hides the button again.
		_selectItemID = 0;
		_equipBtn.gameObject.SetActive( false );
		
		OnRecvBulletInfo();
	}
	
	void OnClickEquip()
	{
		if( _selectItemID > 0 )
		{
			int	idx		= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex( MonoSingleton<LobbyChar>.instance.curCharID);
			int uid		= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer( idx )._uid;
		
			string reqMSG = string.Format( "{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":{2}, \"SKILLLEVEL\":{3}, \"HEALTH\":{4}, \"ATTACK\":{5}, \"DEFENCE\":{6}, \"CRITICAL\":{7}, \"SPEED\":{8}, \"ABOX\":{9}}}",
			MonoSingleton<UserDataMgr>.instance.userInfo.userID,
			uid,
			
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._statPoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._skillLevel,
					
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._hpPoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._attackPoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._defensePoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._criticalPoint,
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(idx)._speedPoint,
			_selectItemID );
			MonoSingleton<NordeRenProtocol>.instance.AddReqMSG( reqMSG );
		}
		
		_selectItemID = 0;
		_equipBtn.gameObject.SetActive( false );
		
		// The list is rebuilt as soon as the request is handed to AddReqMSG, and the rebuild reads
		// no player state back.
		OnRecvBulletInfo();
	}
	
	void OnEnable()
	{
		// Rebuilds the grid each time the panel becomes active, so selections from an earlier
		// visit do not carry over.
		OnRecvBulletInfo();
	}	
	
	void OnRecvBulletInfo()
	{
		if( _gridItem )
		{
			// The child count is read once and child 0 is destroyed on each pass. DestroyImmediate
			// removes it at once, so the next child moves to index 0; with 4 children, 4 passes
			// empty the grid.
			int childCount = _gridItem.transform.childCount;
			for( int i = 0; i < childCount; ++i )
				DestroyImmediate( _gridItem.transform.GetChild(0).gameObject );
			
			_equipBtn.gameObject.SetActive( false );
			
			// Items are added in the order 1016, 1017, 1019, 1018. Each click calls OnClickItem
			// with that item's GameObject.
			GameObject tmpObj13	= _gridItem.addItem();
			tmpObj13.GetComponent<LobbyBulletItem>().itemID = 1016;
			tmpObj13.GetComponent<UIButtonMessage>().target = this.gameObject;
					tmpObj13.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
	
			GameObject tmpObj12	= _gridItem.addItem();
			tmpObj12.GetComponent<LobbyBulletItem>().itemID = 1017;
			tmpObj12.GetComponent<UIButtonMessage>().target = this.gameObject;
					tmpObj12.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
	

			GameObject tmpObj0	= _gridItem.addItem();
			tmpObj0.GetComponent<LobbyBulletItem>().itemID = 1019;
			tmpObj0.GetComponent<UIButtonMessage>().target = this.gameObject;
					tmpObj0.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
	
			GameObject tmpObj1	= _gridItem.addItem();
			tmpObj1.GetComponent<LobbyBulletItem>().itemID = 1018;
			tmpObj1.GetComponent<UIButtonMessage>().target = this.gameObject;
					tmpObj1.GetComponent<UIButtonMessage>().functionName = "OnClickItem";
		}
	}
}
