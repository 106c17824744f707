/*
 * Drives the HUD for a four-slot multiplayer match. Start fills the slots from PhotonProtocol's
 * room users in enumeration order and records, per slot, the player key (_UserID) and name
 * (userNames), plus a life gauge keyed by player key (_UserLifes). Received events then look
 * players up through these maps: item attacks add timed entries to the source slot's list, deaths
 * and revivals move life gauges, and nickname events toggle slot overlays. Update counts down
 * those timed entries and redraws up to four icons per slot. The launcher methods spend
 * MainLogic's first item on a slot's player and play a camera path.
 */
using UnityEngine;
using System.Collections.Generic;
public class MultiPlayUI : MonoBehaviour {
	/// <summary>
	/// Row keys into the GameTextTable data; GetExplainSkill looks up only the _INFO members.
	/// </summary>
	public enum MULTISKILL_INFO
	{
		ZOMBIEDOG_NAME_ = 3901,
		BLIND_NAME_ =3902,
		STRUN_NAME_ =3903,
		NOSKILL_NAME_ = 3904,
		
		ZOMBIEDOG_INFO_ = 3905,
		BLIND_INFO_   = 3906,
		STRUN_INFO_   = 3907,
		NOSKILL_INFO  = 3908,
	}
	/// <summary>
	/// Item type numbers as stored in sItemInfo._type. GetExplainSkill has a text case for four of
	/// them; SHIELD_ has none and gets an empty string.
	/// </summary>
	public enum MULTISKILL_EXPLAIN
	{
		SHIELD_		= 3,
		BLIND_      = 8,
		NOMOVE_     = 9,
		NOSKILL_    = 10,
		ZOMBIEDOG_	= 11
	}
	/// <summary>
	/// One active effect on a slot: the item index and its remaining seconds. Being a struct, an
	/// element read from a List is a copy, so updates must be written back.
	/// </summary>
	private struct sItemInfo
	{
		public int							_type;
		public float						_coolTime;
	}
	public	UISprite 							_SkillStateSprite	= null;
	public	UISprite 							_ReadyItemStatePic	= null;
	public	UISprite[] 							_GainItemList		= new UISprite[4];
	public	GameObject[] 						_UserInfoObj 		= new GameObject[4];
	public	UISprite[]							_UserSkillBtnPic 	= new UISprite[4];
	public 	GameObject[] 						_AttackUI = new GameObject[4];
	public GameObject[] 						_MySkill = new GameObject[4];
	public UISprite[] 							_UserSkill_1 = new UISprite[4];
	public UISprite[] 							_UserSkill_2 = new UISprite[4];
	public UISprite[] 							_UserSkill_3 = new UISprite[4];
	public UISprite[] 							_UserSkill_4 = new UISprite[4];

	/// <summary>
	/// One life gauge per slot, chosen by slot index in Start. Start hides all four, and
	/// SetUserLifeSprite re-shows only those with a player.
	/// </summary>
	public UISprite						_UserSquadLife_1 = new UISprite();
	public UISprite						_UserSquadLife_2 = new UISprite();
	public UISprite						_UserSquadLife_3 = new UISprite();
	public UISprite						_UserSquadLife_4 = new UISprite();

	/// <summary>
	/// Slot index to player key, reset to -1 in Start before filling, so an empty slot never
	/// matches a real key in OnRecvItemAttack.
	/// </summary>
	private int[] 						_UserID = new int[4];
	/// <summary>
	/// Active effects per slot: _user1Item is slot 0, _user2Item is slot 1 and so on, filled by
	/// OnRecvItemAttack and drained by Update.
	/// </summary>
	private List<sItemInfo> 			_user1Item = new List<sItemInfo>();
	private List<sItemInfo> 			_user2Item = new List<sItemInfo>();
	private List<sItemInfo> 			_user3Item = new List<sItemInfo>();
	private List<sItemInfo> 			_user4Item = new List<sItemInfo>();
	/// <summary>
	/// Player key to life gauge, used by OnRecvCharDead and OnRecvCharRevival.
	/// </summary>
	private Dictionary<int, UISprite>   _UserLifes =  new Dictionary<int, UISprite>();
	private Dictionary<int, UISprite[]>   userLifes =  new Dictionary<int, UISprite[]>();
	/// <summary>
	/// Slot index to player name, matched against nicknames in the receive handlers and the
	/// launcher methods.
	/// </summary>
	private Dictionary<int, string>     userNames = new Dictionary<int,string>();

	void OnEnable()
	{
	}
	void InitMultiPlayUI()
	{

	}
	/// <summary>
	/// The refresh reads MainLogic's items. The slot loop assumes roomUserInfo holds at most four
	/// entries, since a fifth would index past the four-element arrays.
	/// </summary>
	void Start()
	{
		OnRefreshItemList();
		for( int i = 0 ; i < 4 ; i++ )
		{
			_UserID[i] =-1;
			_UserInfoObj[i].transform.FindChild( "OutSprite" ).gameObject.SetActive( false );
		}
		for( int i = 0 ; i < 4 ; i++ )
		{
			_UserInfoObj[i].SetActive( false );
			_UserSkillBtnPic[i].gameObject.SetActive( false );
			_AttackUI[i].gameObject.SetActive( false );
			_UserSquadLife_1.gameObject.SetActive( false );
			_UserSquadLife_2.gameObject.SetActive( false );
			_UserSquadLife_3.gameObject.SetActive( false );
			_UserSquadLife_4.gameObject.SetActive( false );

		}
		int count = 0;
		// The first enumerated player takes slot 0, whose info panel, skill button and attack UI
		// stay hidden. All other slots are shown.
		foreach( KeyValuePair<int, SurvivalPlayerInfo> sPair in PhotonProtocol.instance.roomUserInfo )
		{
			userNames.Add( count, sPair.Value._player.name );
			if( count == 0 )
			{
				_UserInfoObj[count].SetActive( false );
				_UserSkillBtnPic[count].gameObject.SetActive( false );
				_AttackUI[count].SetActive( false );
			}
			else
			{
				_UserInfoObj[count].SetActive( true );
				_UserSkillBtnPic[count].gameObject.SetActive( true );
				_AttackUI[count].SetActive( true );
			}
			// Button and portrait sprite names come from the player's first character info entry
			// plus a "_game" or "_multi" suffix.
			_UserSkillBtnPic[count].spriteName = sPair.Value._charInfo[0] + "_game";
			_UserSkillBtnPic[count].gameObject.GetComponent<UIButton>().normalSprite = sPair.Value._charInfo[0] + "_game";
			_UserSkillBtnPic[count].gameObject.GetComponent<UIButton>().hoverSprite = sPair.Value._charInfo[0] + "_game";
			_UserSkillBtnPic[count].gameObject.GetComponent<UIButton>().pressedSprite = sPair.Value._charInfo[0] + "_game";
			_UserInfoObj[count].transform.FindChild( "Char_Sprite" ).GetComponent<UISprite>().spriteName = sPair.Value._charInfo[0] + "_multi";
			_UserInfoObj[count].transform.FindChild( "Name_Txt" ).GetComponent<UILabel>().text = (string)sPair.Value._player.name;
			

			switch(count)
			{
				case 0:
				SetUserLifeSprite( _UserSquadLife_1, sPair );
				break;

				case 1:
				SetUserLifeSprite( _UserSquadLife_2, sPair );
				break;

				case 2:
				SetUserLifeSprite( _UserSquadLife_3, sPair );
				break;

				case 3:
				SetUserLifeSprite( _UserSquadLife_4, sPair );
				break;
			}
			_UserID[count] = sPair.Key;
			count++;
		}
	}
	void SetUserLifeSprite( UISprite temp_Sprites, KeyValuePair<int,SurvivalPlayerInfo> temp_kv )
	{
		// A full gauge of 1 equals four steps of 0.25 in the death and revival handlers. Add
		// throws if the same player key is registered twice.
		temp_Sprites.fillAmount = 1;
		temp_Sprites.gameObject.SetActive( true );
		
		_UserLifes.Add( temp_kv.Key, temp_Sprites );
	}
	void SetUserLifeSprite( UISprite[] temp_Sprites, KeyValuePair<int,SurvivalPlayerInfo> temp_kv )
	{
		for( int iLife = 0; iLife < 4; iLife++ )
		{
			temp_Sprites[iLife].gameObject.SetActive( true );
		}
		userLifes.Add( temp_kv.Key, temp_Sprites );
	}
	/// <summary>
	/// Slot 0 uses the GameObject icons, which have State and Explain children. Slots 1 to 3 use
	/// plain sprites.
	/// </summary>
	void Update()
	{
		SetMyItemState( _user1Item,  _MySkill );
		SetUserItemState( _user2Item, _UserSkill_2 );
		SetUserItemState( _user3Item, _UserSkill_3 );
		SetUserItemState( _user4Item, _UserSkill_4 );
	}
	void SetMyItemState( List<sItemInfo> _userItem, GameObject[] _myskill )
	{
		// Walks backwards so RemoveAt does not shift unvisited entries. At 60 fps a 5-second entry
		// loses about 0.0167 per frame and is removed after about 300 frames.
		for( int iItem = ( _userItem.Count -1 ) ; iItem >= 0 ; iItem-- )
		{
			if( _userItem[iItem]._coolTime > 0.0f )
			{
				// Copy, modify and write back, because indexing a List of structs returns a copy.
				sItemInfo item = _userItem[iItem];
				item._coolTime -= Time.deltaTime;
				_userItem[iItem] = item;
				if( _userItem[iItem]._coolTime <= 0.0f )
				{
					_userItem.RemoveAt( iItem );
				}
			}
		}
		// With more than four entries, it starts at Count-4 and the loop runs three times. For
		// example, Count 6 gives start 2, so entries 2, 3 and 4 go to icons 0 to 2, and icon 3 is
		// not touched.
		if( _userItem.Count > 4 )
		{
			int start = _userItem.Count - 4;
			int _listCount = 0;
			for( int i = start; i < ( start+3 ); i++ )
			{
				_myskill[_listCount].SetActive( true );
				_myskill[_listCount].transform.FindChild("State").GetComponent<UISprite>().spriteName = "multi_mini_atk" + _userItem[i]._type;
				_myskill[_listCount++].transform.FindChild("Explain").GetComponent<UILabel>().text = GetExplainSkill( _userItem[i]._type );
			}
		}
		else
		{
			// With four or fewer entries, each icon shows its entry in list order and any surplus
			// icons are hidden.
			for( int i = 0; i < 4; i++ )
			{
				if( i < _userItem.Count )
				{
					_myskill[i].SetActive( true );
					_myskill[i].transform.FindChild("State").GetComponent<UISprite>().spriteName = "multi_mini_atk" + _userItem[i]._type;
					_myskill[i].transform.FindChild("Explain").GetComponent<UILabel>().text = GetExplainSkill( _userItem[i]._type );
				}
				else
				{
					_myskill[i].gameObject.SetActive( false );
				}
			}
		}
	}
	/// <summary>
	/// Maps an item type to its description from GameTextTable. Types without a case, including
	/// SHIELD_, return an empty string.
	/// </summary>
	string GetExplainSkill( int skillnum )
	{
		string temp_str = string.Empty;
		switch((MULTISKILL_EXPLAIN)skillnum)
		{
			case MULTISKILL_EXPLAIN.BLIND_:
			temp_str = CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.BLIND_INFO_].desc;
			break;

			case MULTISKILL_EXPLAIN.NOMOVE_:
			temp_str = CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.STRUN_INFO_].desc;
			break;
					
			case MULTISKILL_EXPLAIN.NOSKILL_:
			temp_str = CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.NOSKILL_INFO].desc;
			break;

			case MULTISKILL_EXPLAIN.ZOMBIEDOG_:
			temp_str = CSVLoader<GameTextTable>.instance.GetData()[(int)MULTISKILL_INFO.ZOMBIEDOG_INFO_].desc;
			break;
		}
		return temp_str;
	}
	/// <summary>
	/// Uses the same countdown and layout rules as SetMyItemState, but sets sprite names directly
	/// and shows no explanation text.
	/// </summary>
	void SetUserItemState( List<sItemInfo> _userItem, UISprite[] _userskill )
	{
		for( int iItem = ( _userItem.Count -1 ) ; iItem >= 0 ; iItem-- )
		{
			if( _userItem[iItem]._coolTime > 0.0f )
			{
				sItemInfo item = _userItem[iItem];
				item._coolTime -= Time.deltaTime;
				_userItem[iItem] = item;
				if( _userItem[iItem]._coolTime <= 0.0f )
				{
					_userItem.RemoveAt( iItem );
				}
			}
		}
		if( _userItem.Count > 4 )
		{
			int start = _userItem.Count - 4;
			int _listCount = 0;
			for( int i = start; i < ( start+3 ); i++ )
			{
				_userskill[_listCount].gameObject.SetActive( true );
				_userskill[_listCount++].spriteName = "multi_mini_atk" + _userItem[i]._type;
			}
		}
		else
		{
			for( int i = 0; i < 4; i++ )
			{
				if( i < _userItem.Count )
				{
					_userskill[i].gameObject.SetActive( true );
					_userskill[i].spriteName = "multi_mini_atk" + _userItem[i]._type;
				}
				else
				{
					_userskill[i].gameObject.SetActive( false );
				}
			}
		}
	}
	/// <summary>
	/// Item slot 0 is the ready item. It uses the large "multi_b_atk" sprite, and slots 1 to 3 use
	/// the small "multi_s_atk" one. A non-positive value hides the icon. The ready picture is kept
	/// only for types 8 to 11.
	/// </summary>
	void OnRefreshItemList()
	{
		if( MainLogic.instance.getItems()[ 0 ] > 0 )
		{
			_ReadyItemStatePic.gameObject.SetActive( true );
		}
		else
		{
			_ReadyItemStatePic.gameObject.SetActive( false );
		}
		for( int i = 0; i < 4; i++ )
		{
			if( MainLogic.instance.getItems()[ i ] > 0 )
			{
				_GainItemList[i].gameObject.SetActive( true );
				if( i == 0 )
				{
					switch( MainLogic.instance.getItems()[ i ] )
					{
						case 8:
						_ReadyItemStatePic.spriteName = "multi_mini_atk8";
						break;
						
						case 9:
						_ReadyItemStatePic.spriteName = "multi_mini_atk9";
						break;
						
						case 10:
						_ReadyItemStatePic.spriteName = "multi_mini_atk10";
						break;
						
						case 11:
						_ReadyItemStatePic.spriteName = "multi_mini_atk11";
						break;
						
						default:
						_ReadyItemStatePic.gameObject.SetActive( false );
						break;
					}
					_GainItemList[i].spriteName = "multi_b_atk" + MainLogic.instance.getItems()[ i ];
				}
				else
				{
					_GainItemList[i].spriteName = "multi_s_atk" + MainLogic.instance.getItems()[ i ];
				}
			}
			else
			{
				_GainItemList[i].gameObject.SetActive( false );
			}
		}
	}
	/// <summary>
	/// Shows the "out" overlay on every slot whose stored name matches. Duplicate names mark each
	/// of them.
	/// </summary>
	void OnRecvDeadUser( string userNickname )
	{
		foreach (KeyValuePair<int, string> kv in userNames)
		{
			if( kv.Value == userNickname )
			{
				_UserInfoObj[kv.Key].transform.FindChild( "OutSprite" ).gameObject.SetActive( true );
			}
		}
	}
	/// <summary>
	/// Only visible slots get the AttackedState overlay, set with an empty sprite name. Hidden
	/// slots, slot 0 included, are skipped.
	/// </summary>
	void OnRecvMultiRoomInfo( string userNickname )
	{
		foreach (KeyValuePair<int, string> kv in userNames)
		{
			if( kv.Value == userNickname )
			{
				if( _UserInfoObj[kv.Key].activeSelf )
				{
					_UserInfoObj[kv.Key].transform.FindChild("AttackedState").gameObject.SetActive( true );
					_UserInfoObj[kv.Key].transform.FindChild("AttackedState").GetComponent<UISprite>().spriteName = string.Empty;
				}
				else
				{
					continue;
				}
			}
		}
	}
	public void MultiGameOption()
	{
	}
	public void GameCancel()
	{
	}
	/// <summary>
	/// Clears the Zombie _BackLobby flag, then loads the "_lobby" scene through LoadingScene.
	/// </summary>
	public void GameExit_Disconnect()
	{
		Zombie.instance._BackLobby = false;
		LoadingScene.instance.nextScene = "_lobby";
		LoadingScene.instance.run( false );
	}
	public void GameQuit()
	{
		Application.Quit();
	}
	/// <summary>
	/// Expects six boxed ints; any other element type throws InvalidCastException on the cast.
	/// </summary>
	void OnRecvItemAttack( object[] parameters )
	{
		int 	itemIndex= (int)parameters[0];
		int 	senderID = (int)parameters[1];
		int 	sourceID = (int)parameters[2];
		int 	shieldHp = (int)parameters[3];
		int		extend   = (int)parameters[4];
		int		num		 = (int)parameters[5];

		float	coolTime =0.0f;

		// The four listed types each trigger MainLogic's attack display, whichever player sent
		// them, and get 5 seconds. Any other type leaves coolTime at 0, so nothing is recorded.
		switch( (ItemController.E_ITEM_TYPE)itemIndex )
		{
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOCK_SEE:
			coolTime = 5.0f;
			MainLogic.instance.AttackUI( MainLogic.ATK_TYPE.ATK_BLINDEYES );
			break;
			
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_MOVE:
			coolTime = 5.0f;
			MainLogic.instance.AttackUI( MainLogic.ATK_TYPE.ATK_SPEEDDOWN );
			break;

			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_SKILL:
			coolTime = 5.0f;
			MainLogic.instance.AttackUI( MainLogic.ATK_TYPE.ATK_NOSKILL );
			break;
			
			case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_ZOMBIE:
			coolTime = 5.0f;
            MainLogic.instance.AttackUI(MainLogic.ATK_TYPE.ATK_ZOMBIEDOGS);
			break;
		}
		// The entry goes to the list of the slot whose key equals sourceID, and to none if no slot
		// matches.
		if( coolTime > 0.0f )
		{
			sItemInfo info = new sItemInfo();
			info._type = itemIndex;
			info._coolTime = coolTime;
			if( _UserID[0] == sourceID )
			{
				_user1Item.Add( info );
			}
			else if( _UserID[1] == sourceID )
			{
				_user2Item.Add( info );
			}
			else if( _UserID[2] == sourceID )
			{
				_user3Item.Add( info );
			}
			else if( _UserID[3] == sourceID )
			{
				_user4Item.Add( info );
			}
		}
	}
	void OnRecvRoomInfo()
	{
	}
	/// <summary>
	/// Acts only when disconnected. It names the player by nickname if logged in, otherwise by
	/// device name, then loads "readyroom" and connects.
	/// </summary>
	void OnConnectServer()
	{
		if( PhotonNetwork.connected == false )
		{
			if( NordeRenProtocol.instance.IsLogin )
			{
				PhotonNetwork.playerName = UserDataMgr.instance.userInfo.userNickname;
			}
			else
			{
				PhotonNetwork.playerName = SystemInfo.deviceName;
			}
			Application.LoadLevel("readyroom");
			// connect to lobby of photon
			PhotonNetwork.ConnectUsingSettings( "1.0" );
		}
	}
	/// <summary>
	/// Sets the notice text and registers this object's OnConnectServer as the notice callback.
	/// </summary>
	void OnDisconnectedFromPhoton()
	{
		NoticeUI.instance.msgSelectBtn = CSVLoader<GameTextTable>.instance.GetData()[70002].desc;
		NoticeUI.instance._target = this.gameObject;
		NoticeUI.instance._functionName = "OnConnectServer";
	}

	/// <summary>
	/// The button's command is a slot index. A zero ready item aborts. A target found dead or
	/// disconnected in multiRoomUserInfo aborts, but a target not found there does not. userNames
	/// must contain the slot, or the lookup throws.
	/// </summary>
	public void LauncherSkill_Btn( GameObject obj )
	{
		int commend = obj.GetComponent<ButtonCommand>().command;
		if( MainLogic.instance.getItems()[0] == 0 ) return;
		foreach( KeyValuePair<int, MultiRoomUserInfo> user in PhotonProtocol.instance.multiRoomUserInfo )
		{
			if( user.Value._player.name == userNames[commend] )
			{
				if( user.Value._dead || !user.Value._IsConnect ){ return; }
			}
		}
		// Sends the item first and deletes it from MainLogic second, so both use the same
		// getItems()[0] value.
		PhotonProtocol.instance.SendUseItem( MainLogic.instance.getItems()[ 0 ], PhotonNetwork.player.ID, _UserID[commend] );
		MainLogic.instance.DelItem( MainLogic.instance.getItems()[ 0 ] );
		
		// Here slot 0 uses attpath_04 and slots 1 to 3 use attpath_01 to 03, unlike LauncherSkill.
		switch (commend)
		{
		case 0:
			GameCamera.instance.AttackLauncher("attpath_04");
		break;

		case 1:
            GameCamera.instance.AttackLauncher("attpath_01");
		break;

		case 2:
            GameCamera.instance.AttackLauncher("attpath_02");
		break;

		case 3:
			GameCamera.instance.AttackLauncher("attpath_03");
		break;
		}
	}
	/// <summary>
	/// Called by MultiAttackUI with commands 1 to 3. It follows the same checks and send order as
	/// LauncherSkill_Btn, but slot n plays attpath_0(n+1).
	/// </summary>
	public void LauncherSkill( int commend )
	{
		if( MainLogic.instance.getItems()[0] == 0 ) return;
		foreach( KeyValuePair<int, MultiRoomUserInfo> user in PhotonProtocol.instance.multiRoomUserInfo )
		{
			if( user.Value._player.name == userNames[commend] )
			{
				if( user.Value._dead || !user.Value._IsConnect ){ return; }
			}
		}
		PhotonProtocol.instance.SendUseItem( MainLogic.instance.getItems()[ 0 ], PhotonNetwork.player.ID, _UserID[commend] );
		MainLogic.instance.DelItem( MainLogic.instance.getItems()[ 0 ] );
		
		switch (commend)
		{
		case 0:
            GameCamera.instance.AttackLauncher("attpath_01");
		break;
		
		case 1:
            GameCamera.instance.AttackLauncher("attpath_02");
		break;
		
		case 2:
            GameCamera.instance.AttackLauncher("attpath_03");
		break;
		
		case 3:
            GameCamera.instance.AttackLauncher("attpath_04");
		break;
		}
	}

	/// <summary>
	/// Only param[0], the player key, is used. Each death lowers the gauge by 0.25, clamped to 0 to
	/// 1, so four deaths take 1.0 to 0.
	/// </summary>
	void OnRecvCharDead(object[] param)
	{
		int pcCharIndex = (int)param[0];
		int ownerCharIndex = (int)param[1];
		
		// The key must also be in _UserLifes, which holds only players registered in Start, or the
		// indexer throws.
		if (PhotonProtocol.instance.roomUserInfo.ContainsKey(pcCharIndex))
		{
            _UserLifes[pcCharIndex].fillAmount -= 0.25f;
			
			if (_UserLifes[pcCharIndex].fillAmount >= 1.0f)
				_UserLifes[pcCharIndex].fillAmount = 1.0f;
			
			if (_UserLifes[pcCharIndex].fillAmount <= 0.0f)
				_UserLifes[pcCharIndex].fillAmount = 0.0f;
		}
	}
	
	/// <summary>
	/// Each revival adds 0.25, clamped at 1, so 0.5 becomes 0.75.
	/// </summary>
	void OnRecvCharRevival(object[] param)
	{
		int pcCharIndex     = (int)param[0];
		int ownerCharIndex  = (int)param[1];
		
		if (PhotonProtocol.instance.roomUserInfo.ContainsKey(pcCharIndex))
		{
            _UserLifes[pcCharIndex].fillAmount += 0.25f;
			
			if (_UserLifes[pcCharIndex].fillAmount >= 1.0f)
				_UserLifes[pcCharIndex].fillAmount = 1.0f;
			
			if (_UserLifes[pcCharIndex].fillAmount <= 0.0f)
				_UserLifes[pcCharIndex].fillAmount = 0.0f;
		}
	}
}
