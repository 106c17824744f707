/*
 * Drives the lobby squad screen: it switches which of five sub-panels are visible, lays out the
 * user's characters four at a time across pages, and shows the picked one as a larger model.
 * OnEnable wires the back button and calls OnRecvSlotInfo, which reorders the twelve character IDs
 * in _arrChar and fills the four cells from the current page. The paging and cell-click handlers
 * then work on _arrCharCur. Clicking a cell sets selectChar, whose setter rebuilds the model under
 * _charPos. Every mode change goes through the curMode setter.
 */
using UnityEngine;

public class LobbySquad : MonoSingleton< LobbySquad > 
{
	public enum E_SQUAD_MODE
	{
		E_SQUAD_SQUAD	= 0		,
		E_SQUAD_EQUIP			,
		E_SQUAD_CHAR			,
		E_SQUAD_TALISMAN		,
		E_SQUAD_BULLET			,
		E_SQUAD_MODE_COUNT
	} ;

	public GameObject			_backBtn		;
	public GameObject			_charPos		;
	public GameObject			_weaponPos		;
	/// <summary>
	/// Zero-based page; cell i on page p shows _arrChar[p * 4 + i], so with twelve entries pages
	/// run from 0 to 2.
	/// </summary>
	private int					_curCharPage	= 0;
	private int					_curCharID		= 0;
	public UILabel[]			_playerName		= new UILabel[4];
	public UISprite[]			_playerExp		= new UISprite[4];
	public UILabel[]			_playerLevel	= new UILabel[4];
	public UISprite[]			_playerActive	= new UISprite[4];
	public UISprite[]			_playerPassive	= new UISprite[4];
	public GameObject[]			_playerPick		= new GameObject[4];
	public GameObject[]			_playerMenu		= new GameObject[4];
	public GameObject[]			_playerInfo		= new GameObject[4];
	public GameObject[]			_playerPos		= new GameObject[4];
	public GameObject[]			_mode			= new GameObject[5];

	/// <summary>
	/// OnRecvSlotInfo rewrites every entry before use, and a 0 entry marks a position with no
	/// character.
	/// </summary>
	private int[]						_arrChar	= { 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112  };
	/// <summary>
	/// IDs currently shown in the four cells, starting as all 0; comparing them with the new page
	/// means a cell's model is rebuilt only when its ID changes.
	/// </summary>
	private int[]						_arrCharCur	= new int[ 4 ];

	/// <summary>
	/// Starts at the count value, which the setter's switch ignores, so no panel changes until
	/// Start sets squad mode.
	/// </summary>
	E_SQUAD_MODE						_curMode	= E_SQUAD_MODE.E_SQUAD_MODE_COUNT ;

	public E_SQUAD_MODE curMode
	{
		get{ return _curMode ; }
		// The setter reapplies visibility even when the value is unchanged. Index 2 stays on in
		// every mode but squad. Talisman and bullet leave _backBtn as it was, so it stays visible
		// when reached from the equip or character view.
		set{
			_curMode = value;
			switch( _curMode )
			{
				case E_SQUAD_MODE.E_SQUAD_SQUAD : 
					_mode[0].SetActive( true ) ;
					_mode[1].SetActive( false ) ;
					_mode[2].SetActive( false ) ;
					_mode[3].SetActive( false ) ;
					_mode[4].SetActive( false ) ;
				
					_backBtn.SetActive( false ) ;
					break ;
					
				case E_SQUAD_MODE.E_SQUAD_EQUIP :
					_mode[1].SetActive( true ) ;
					_mode[2].SetActive( true ) ;
					_mode[0].SetActive( false ) ;
					_mode[3].SetActive( false ) ;
					_mode[4].SetActive( false ) ;

					_backBtn.SetActive( true ) ;
					break ;
					
				case E_SQUAD_MODE.E_SQUAD_CHAR :
					_mode[1].SetActive( false ) ;
					_mode[2].SetActive( true ) ;
					_mode[0].SetActive( false ) ;
					_mode[3].SetActive( false ) ;
					_mode[4].SetActive( false ) ;

					_backBtn.SetActive( true ) ;
					break ;

				case E_SQUAD_MODE.E_SQUAD_TALISMAN :
					_mode[1].SetActive( false ) ;
					_mode[2].SetActive( true ) ;
					_mode[0].SetActive( false ) ;
					_mode[3].SetActive( true ) ;
					_mode[4].SetActive( false ) ;

					break ;
					
				case E_SQUAD_MODE.E_SQUAD_BULLET :
					_mode[1].SetActive( false ) ;
					_mode[2].SetActive( true ) ;
					_mode[0].SetActive( false ) ;
					_mode[3].SetActive( false ) ;
					_mode[4].SetActive( true ) ;
					
					break ;
					
				default :
					break;
			}
		}
	}

	public int selectChar
	{
		get{ return _curCharID ; }
		// Only a changed ID rebuilds the model; OnClickCharInfo clears _curCharID directly, so
		// choosing the same character again still reaches SelectChar.
		set{
			if( _curCharID != value )
			{
				_curCharID = value ;
				SelectChar();
			}
		}
	}

	void Awake()
	{
	}

	void Start()
	{
		curMode = E_SQUAD_MODE.E_SQUAD_SQUAD ;
    }

	void OnEnable()
	{
		// Points the back button at OnClickSQUAD_MODE on this object, which returns to the squad
		// view.
		_backBtn.GetComponent<UIButtonMessage>().functionName = "OnClickSQUAD_MODE";
		_backBtn.GetComponent<UIButtonMessage>().target = gameObject;
		_backBtn.SetActive( false );
		
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}

		OnRecvSlotInfo() ;
	}
	
	void OnDisable()
	{
		Zombie.SendProtocalMSG( "OnRecvSlotSelectOff" ) ;
	}

	public void OnClickSQUAD_MODE()
	{
		curMode = E_SQUAD_MODE.E_SQUAD_SQUAD;
	}

	void OnClickCHAR_MODE()
	{
		curMode = E_SQUAD_MODE.E_SQUAD_CHAR;
	}

	void OnClickEQUIP_MODE()
	{
		curMode = E_SQUAD_MODE.E_SQUAD_EQUIP;
	}
	
	void OnClickTALISMAN_MODE()
	{
		curMode = E_SQUAD_MODE.E_SQUAD_TALISMAN;
	}
	
	void OnClickBULLET_MODE()
	{
		curMode = E_SQUAD_MODE.E_SQUAD_BULLET;
	}

	public void OnClickChar1()
	{
		// A click on a cell whose character the user doesn't own is ignored. Otherwise every cell
		// goes back to its pick state, and only the clicked one swaps pick for menu.
		if( UserDataMgr.instance.userGameInfo.GetPlayerIndex( _arrCharCur [ 0 ] ) == -1 )
			return ;
		
		foreach( GameObject playerPick in _playerPick )
		{
			playerPick.SetActive( true );
		}
		
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}

		if( _arrCharCur[0] > 0 )
		{
			_playerPick[0].SetActive( false ) ;
			_playerMenu[0].SetActive( true ) ;
			selectChar = _arrCharCur[0] ;
		}
		
		Zombie.SendProtocalMSG( "OnRecvSlotSelectOff" ) ;
	}

	void OnClickChar2()
	{
		if( UserDataMgr.instance.userGameInfo.GetPlayerIndex( _arrCharCur [ 1 ] ) == -1 )
			return ;

		foreach( GameObject playerPick in _playerPick )
		{
			playerPick.SetActive( true );
		}
		
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}
		
		if( _arrCharCur[1] > 0 )
		{
			_playerPick[1].SetActive( false ) ;
			_playerMenu[1].SetActive( true ) ;
			selectChar = _arrCharCur[1] ;
		}
		
		Zombie.SendProtocalMSG( "OnRecvSlotSelectOff" ) ;
	}

	void OnClickChar3()
	{
		if( UserDataMgr.instance.userGameInfo.GetPlayerIndex( _arrCharCur [ 2 ] ) == -1 )
			return ;
		
		foreach( GameObject playerPick in _playerPick )
		{
			playerPick.SetActive( true );
		}
		
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}
		
		if( _arrCharCur[2] > 0 )
		{
			_playerPick[2].SetActive( false ) ;
			_playerMenu[2].SetActive( true ) ;
			selectChar = _arrCharCur[2] ;
		}
		
		Zombie.SendProtocalMSG( "OnRecvSlotSelectOff" ) ;
	}

	void OnClickChar4()
	{
		if( UserDataMgr.instance.userGameInfo.GetPlayerIndex( _arrCharCur [ 3 ] ) == -1 )
			return ;
		
		foreach( GameObject playerPick in _playerPick )
		{
			playerPick.SetActive( true );
		}
		
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}
		
		if( _arrCharCur[3] > 0 )
		{
			_playerPick[3].SetActive( false ) ;
			_playerMenu[3].SetActive( true ) ;
			selectChar = _arrCharCur[3] ;
		}
		
		Zombie.SendProtocalMSG( "OnRecvSlotSelectOff" ) ;
	}
	
	void OnClickPVE()
	{
		LobbyScene.instance.OnModeChange( LobbyScene.E_LOBBY_MODE.E_LOBBY_PVE ) ;
	}

	void OnClickPVP()
	{
		// The Photon player name is the account nickname when logged in, otherwise the device
		// name.
		if( NordeRenProtocol.instance.IsLogin )
			PhotonNetwork.playerName = UserDataMgr.instance.userInfo.userNickname ;
		else
			PhotonNetwork.playerName = SystemInfo.deviceName ;
		
		PhotonNetwork.ConnectUsingSettings( "1.0" ) ;
	}
	
	void OnClickScenario()
	{
		LobbyScene.instance.OnModeChange( LobbyScene.E_LOBBY_MODE.E_LOBBY_SCENARIO ) ;
	}
	
	public void OnClickCharInfo()
	{
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}
		
		foreach( GameObject playerPick in _playerPick )
		{
			playerPick.SetActive( true );
		}
	
		curMode = E_SQUAD_MODE.E_SQUAD_CHAR;
		// The character view gets the player index of the selected ID. _curCharID is then cleared
		// without the setter, so no model is rebuilt here.
		_mode[2].GetComponent<LobbyChar>().curCharIndex = UserDataMgr.instance.userGameInfo.GetPlayerIndex( selectChar ) ;
		_curCharID = 0 ;
	}

	void OnClickSquadSelect()
	{
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}
		
		foreach( GameObject playerPick in _playerPick )
		{
			playerPick.SetActive( true );
		}

		Zombie.SendProtocalMSG( "OnRecvSlotSelectOn", selectChar ) ;
	}

	void OnClickMoveLeft()
	{
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}
		
		foreach( GameObject playerPick in _playerPick )
		{
			playerPick.SetActive( true );
		}

		if( _curCharPage > 0 )
		{
			_curCharPage -- ;
			OnRecvSlotInfo() ;
		}
	}

	void OnClickMoveRight()
	{
		foreach( GameObject playerMenu in _playerMenu )
		{
			playerMenu.SetActive( false ) ;
		}
		
		foreach( GameObject playerPick in _playerPick )
		{
			playerPick.SetActive( true );
		}

		// Moves right only while more owned players exist. With 5 owned, page 0 checks 4 < 5 and
		// advances; page 1 checks 8 < 5 and stops.
		if( ( ( _curCharPage + 1 ) * 4 ) < UserDataMgr.instance.userGameInfo.GetPlayerCount() )
		{
			_curCharPage ++ ;
			OnRecvSlotInfo() ;
		}
	}

	void SelectChar()
	{
		Transform 		child			= null ;
		for( int i = 0 ; i < _charPos.transform.childCount ; i ++ )
		{
			child = _charPos.transform.GetChild( 0 ) ;
			Destroy( child.gameObject ) ;
		}

		GameObject newCharacterPrefab = null ;
		// The model path comes from the CharTable row keyed by the character ID; if Resources.Load
		// returns nothing, no model is shown.
		newCharacterPrefab = Resources.Load( CSVLoader< CharTable >.instance.GetData() [ _curCharID ].prefabPath ) as GameObject;

		if ( newCharacterPrefab ) {
			newCharacterPrefab = Instantiate (newCharacterPrefab) as GameObject;
			newCharacterPrefab.transform.parent = _charPos.transform ; 
			newCharacterPrefab.transform.localPosition = Vector3.zero ;
			newCharacterPrefab.transform.localRotation = Quaternion.identity ;

			// PlayerController.SetPlayerAni returns the model's Animator, and READY is set to true
			// on it.
			Animator newCharacterAnimator = PlayerController.SetPlayerAni( newCharacterPrefab, _curCharID ) ;
			if( newCharacterAnimator )
			{
				newCharacterAnimator.enabled = true;
				newCharacterAnimator.SetBool("READY", true ) ;
			}
		}

		int playerIndex = UserDataMgr.instance.userGameInfo.GetPlayerIndex( _curCharID ) ;
		if( playerIndex == -1 )
		{
			return ;
		}
	}

	void OnRecvSlotInfo()
	{
		// Resets the array to IDs 101 to 112, so each call starts from the same order.
		for( int i = 0 ; i < 12 ; i ++ ) //캐릭터 수만큼(?) 
		{
			_arrChar [ i ] = 101 + i ;
		}

		// Each of the four slots with a set slot index has its character swapped into position i.
		// For example, if slot 0 holds 105, then 105 and 101 trade places: 105, 102, 103, 104,
		// 101, and so on.
		for( int i = 0 ; i < 4 ; i ++ ) //슬롯에 넣은 캐릭터를 맨 앞부분으로 보냄
		{
			if( UserDataMgr.instance.userGameInfo.GetSlotIndex( i ) != -1 )
			{
				int charID = UserDataMgr.instance.userGameInfo.GetSlot(i)._charID ;
				for( int j = 0 ; j < 12 ; j ++ )
				{
					if( _arrChar [ j ] == charID ) 
					{
						int tmp = _arrChar[ i ] ;
						_arrChar[ i ] = charID ;
						_arrChar[ j ] = tmp ;
						break ;
					}
				}
			}
		}

		// Characters the user doesn't own become 0. Those whose CharTable prefabPath isn't "0" are
		// kept in listEmpty, in array order, to fill in later.
		System.Collections.Generic.List< int >		listEmpty	= new System.Collections.Generic.List< int >();
		for( int i = 0 ; i < 12 ; i ++ )
		{
			int charIndex = _arrChar[ i ] ;
			if( UserDataMgr.instance.userGameInfo.GetPlayerIndex( charIndex ) == -1 )
			{
				if( CSVLoader< CharTable >.instance.GetData()[ charIndex ].prefabPath != "0")
				{
					listEmpty.Add( charIndex ) ;
				}
				_arrChar[ i ] = 0 ;
			}
		}

		// Moves owned IDs to the front and keeps their order: owning 105, 103 and 101 turns 105,
		// 0, 103, 0, 101 into 105, 103, 101, 0, 0.
		int notEmptyCount = 0 ;
		for( int i = 0 ; i < 12 ;  i ++ )
		{
			int charIndex = _arrChar[ i ] ;
			if( charIndex > 0 )
			{
				int tmp = _arrChar[ notEmptyCount ] ;
				_arrChar[ notEmptyCount ++ ] = charIndex ;
				_arrChar[ i ] = tmp ;
			}
		}

		// Trailing zeros are filled with the unowned IDs kept above, so they follow the owned
		// ones. IDs whose prefabPath is "0" leave their positions at 0.
		if( listEmpty.Count > 0 )
		{
			for( int i = 0 ; i < 12 ; i ++ )
			{
				if( _arrChar[ i ] == 0 )
				{
					_arrChar[ i ] = listEmpty[ 0 ] ;
					listEmpty.RemoveAt( 0 ) ;
					if( listEmpty.Count == 0 )
					{
						break ;
					}
				}
			}
		}

		for( int i = 0 ; i < 4 ; i ++ )
		{
			// A cell is rebuilt only when its ID differs from the one it shows; the stats below
			// are refreshed on every call.
			if( _arrCharCur[ i ] != _arrChar[ _curCharPage * 4 + i ] )
			{
				_arrCharCur[ i ] = _arrChar[ _curCharPage * 4 + i ] ;

				Transform 		child			= null ;
				for( int j = 0 ; j < _playerPos[ i ].transform.childCount ; j ++ )
				{
					child = _playerPos[ i ].transform.GetChild( 0 ) ;
					Destroy( child.gameObject ) ;
				}

				int charID = _arrCharCur[ i ] ;
				// Unowned characters still get a model, but their info panel and pick object are
				// hidden.
				if( UserDataMgr.instance.userGameInfo.GetPlayerIndex( charID ) == -1 )
				{
					_playerInfo[ i ].SetActive( false ) ;
					_playerPick[ i ].SetActive( false ) ;
				}
				else
				{
					_playerInfo[ i ].SetActive( true ) ;
					_playerPick[ i ].SetActive( true ) ;

					int		nameSer = CSVLoader< CharTable >.instance.GetData() [ charID ].name_Id  ;
					_playerName [ i ].text = CSVLoader< GameTextTable >.instance.GetData()[ nameSer ].desc ;
				}

				if( charID > 0 )
				{
					GameObject newCharacterPrefab = null ;
					newCharacterPrefab = Resources.Load( CSVLoader< CharTable >.instance.GetData() [ charID ].prefabPath ) as GameObject;
					
					if ( newCharacterPrefab ) {
						newCharacterPrefab = Instantiate (newCharacterPrefab) as GameObject;

						// Saves the prefab's own local scale and restores it after reparenting,
						// because setting transform.parent keeps world scale and would otherwise
						// change it.
						Vector3 size = new Vector3( 1.0f, 1.0f, 1.0f ) ;
						size = newCharacterPrefab.transform.localScale ;
						newCharacterPrefab.transform.parent = _playerPos[ i ].transform ; 
						newCharacterPrefab.transform.localPosition = Vector3.zero ;
						newCharacterPrefab.transform.localRotation = Quaternion.identity ;
						newCharacterPrefab.transform.localScale = size ;

						Animator newCharacterAnimator = PlayerController.SetPlayerAni( newCharacterPrefab, charID ) ;
						if( newCharacterAnimator )
						{
							newCharacterAnimator.enabled = true;
							newCharacterAnimator.SetBool("READY", true ) ;
						}
					}
				}
			}

			int playerIndex = UserDataMgr.instance.userGameInfo.GetPlayerIndex( _arrCharCur[ i ] ) ;
			if( playerIndex != -1 )
			{
				int level = UserDataMgr.instance.userGameInfo.GetPlayer( playerIndex )._level ;

				// Below level 40 the bar shows progress between this level's and the next level's
				// ExpTable values: with Exp values of 100 and 200 and exp 150, the fill is 0.5.
				// From level 40 up the bar is empty.
				if( level < 40 )
				{
					float exp = UserDataMgr.instance.userGameInfo.GetPlayer( playerIndex )._exp ;
					_playerExp[ i ].fillAmount = ( exp - CSVLoader< ExpTable >.instance.GetData()[ level ].Exp ) 
						/ ( (float)CSVLoader< ExpTable >.instance.GetData()[ level + 1 ].Exp - (float)CSVLoader< ExpTable >.instance.GetData()[ level ].Exp ) ;
				}
				else
				{
					_playerExp[i].fillAmount = 0 ;
				}

				_playerLevel[i].text = "Lv." + level.ToString() ;
				
				_playerActive[ i ].gameObject.SetActive( true );
				// The sprite name subtracts 300 from the skill ID, so skill 305 gives
				// ac_skill5_nor.
				_playerActive[ i ].spriteName = "ac_skill" + ( UserDataMgr.instance.userGameInfo.GetPlayer( playerIndex )._skillID - 300 ) + "_nor" ;

				// The passive icon appears only when leaderSkill has the player's passive ID; its
				// sprite uses that entry's skillID.
				if( UserDataMgr.instance.userGameInfo.leaderSkill.ContainsKey( UserDataMgr.instance.userGameInfo.GetPlayer( playerIndex )._passiveID ) == false )
				{
					_playerPassive[i].gameObject.SetActive( false );
				}
				else
				{
					_playerPassive[i].gameObject.SetActive( true );
					int passiveID = UserDataMgr.instance.userGameInfo.leaderSkill[ UserDataMgr.instance.userGameInfo.GetPlayer( playerIndex )._passiveID ].skillID ;
					_playerPassive[i].spriteName = "ps_skill" + passiveID + "_nor" ;
				}
			}
			else//캐릭터 남은게 없으면
			{
				// Cells with no owned character show level 1 and no skill icons.
				_playerLevel[ i ].text = "Lv.1";
				_playerActive[i].gameObject.SetActive( false );
				_playerPassive[i].gameObject.SetActive( false );
			}
		}
	}
}
