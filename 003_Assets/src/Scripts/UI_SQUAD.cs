/*
 * Runs the squad screen for one player at a time. _playerIndex selects the player, and
 * SendSlotCharacterInfo points the camera and the weapon, character and leader panels at that
 * player. Each time the screen is enabled after being disabled, the index goes back to 0 and
 * everything refreshes. Setting Select_Partition or SelectedItemUID triggers a refresh of the
 * inventory or the item description.
 */
using UnityEngine;

public class UI_SQUAD : MonoSingleton<UI_SQUAD>
{
	public GameObject	_ItemViewObj;
	public GameObject	_WeaponEquip;
	public GameObject	_WeaponStatus;	
	public GameObject	_WeaponInfo;
	public GameObject	_CharacterInfo;
	public GameObject	_ItemEquip;
	public GameObject	_DescObject;	
	public GameObject	_LeaderMark;
	
	/// <summary>
	/// Set by OnDisable, so only the first OnEnable after a disable resets and refreshes the
	/// screen.
	/// </summary>
	private bool	bReset = true;

	private int		_playerIndex;
	private int		_SelectedItemUID = -1;
	private SELECT_PARTITION	_Select_Partition;

	public	SELECT_PARTITION	Select_Partition
	{
		get
		{
			return _Select_Partition;
		}
		set
		{
			_Select_Partition	=	value;
			ReflashItemInventory();
		}
	}

	public int	playerIndex
	{
		get
		{
			return _playerIndex;
		}
	}

	/// <summary>
	/// Asks the description object for the item's type and sets up the description panel for
	/// weapons, parts or talismans. Any other type leaves the panel as it was.
	/// </summary>
	public int 	SelectedItemUID
	{
		get
		{
			return _SelectedItemUID;
		}
		set
		{
			_SelectedItemUID = value;			
			ItemObject.E_ITEM_TYPE itemtype = _DescObject.GetComponent<UI_SQUAD_DESCOBJECT>().GetItemType(_SelectedItemUID);

			switch(itemtype)
			{
			case ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON:
				_DescObject.GetComponent<UI_SQUAD_DESCOBJECT>()._ItemDesc.GetComponent<UI_SQUAD_ITEMDESC>().Init(ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON);
				break;
			case ItemObject.E_ITEM_TYPE.E_ITEM_PATRS:
				_DescObject.GetComponent<UI_SQUAD_DESCOBJECT>()._ItemDesc.GetComponent<UI_SQUAD_ITEMDESC>().Init(ItemObject.E_ITEM_TYPE.E_ITEM_PATRS);
				break;
			case ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN:
				_DescObject.GetComponent<UI_SQUAD_DESCOBJECT>()._ItemDesc.GetComponent<UI_SQUAD_ITEMDESC>().Init(ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN);
				break;
			}


		}
	}
	
	
	void OnEnable()
	{
		MonoSingleton<UI_COMMON>.instance.SetItemBack( true );	
		if( bReset )
		{
			AllReflashUISQUAD();
			SendSlotCharacterInfo();
			bReset = false;
		}

	}


	void OnDisable()
	{
		MonoSingleton<UI_COMMON>.instance.SetItemBack( false );	
		bReset = true;
	}

	void OnRecvCharacterALL()
	{
		SendSlotCharacterInfo();		
	}

	void OnRecvItemALL()
	{
		SendSlotCharacterInfo();		
	}


	/// <summary>
	/// Points the player camera at the current index first, shows the leader mark only when this
	/// player's character is the leader, refreshes each panel and closes the item picker.
	/// </summary>
	private void	SendSlotCharacterInfo()
	{
		MonoSingleton<UIPlayers_Cam>.instance.selectIndex = _playerIndex;
		
		if(MonoSingleton<UI_COMMON>.instance._LeaderCharID == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_playerIndex)._charID )
		{
			_LeaderMark.SetActive(true);
		}
		else
		{
			_LeaderMark.SetActive(false);			
		}
		
		_WeaponEquip.GetComponent<UI_SQUAD_WEAPONEQUIP>().SetEquipItem();
		_CharacterInfo.GetComponent<UI_SQUAD_CHARACTERINFO>().SetSkillInfo();
		_CharacterInfo.GetComponent<UI_SQUAD_CHARACTERINFO>().SetLeaderSkillInfo();
		_CharacterInfo.GetComponent<UI_SQUAD_CHARACTERINFO>().SetCharacterStatus();
		_WeaponStatus.GetComponent<UI_SQUAD_WEAPONSTATUS>().InitWeaponStatus();

		CloseItemView();
	}

	public void	OpenItemView()
	{
		_ItemEquip.SetActive(true);
	}
	
	public void CloseItemView()
	{
		_ItemEquip.SetActive(false);		
	}
	
	
	/// <summary>
	/// Moves forward with wrap-around. With three players, index 2 becomes 3 and then wraps to 0.
	/// </summary>
	public void	NextButton()
	{
		int		playerCount	= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerCount();
		_playerIndex++;
		
		if( _playerIndex >= playerCount )
		{
			_playerIndex = 0;
		}
		
		SendSlotCharacterInfo();	
	}

	/// <summary>
	/// Moves back with wrap-around. With three players, index 0 becomes -1 and then wraps to 2.
	/// </summary>
	public void	PreviousButton()
	{
		int		playerCount	= MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerCount();
		_playerIndex--;
		
		if( _playerIndex < 0 )
		{
			_playerIndex = playerCount - 1;
		}
		SendSlotCharacterInfo();	
	}

	public	void	SetPendantInfo()
	{
	}


	public	void	ReflashItemInventory()
	{
		_ItemViewObj.GetComponent<UI_SQUAD_ITEMVIEW>().ShowItemInventory();

	}

	public void	AllReflashUISQUAD()
	{
		// Only resets the index and toggles. OnEnable calls SendSlotCharacterInfo right after this
		// to show player 0.
		_playerIndex	=	0;
		_WeaponInfo.GetComponent<UI_SQUAD_WEAPONINFO>().ResetToggle();
		_CharacterInfo.GetComponent<UI_SQUAD_CHARACTERINFO>().ResetToggle();
	}
	

}
