/*
 * Shows one inventory item slot on the equip screen. Assigning uid looks the item up in the user's
 * item list and decides whether the selected squad member can equip it in the current list mode.
 * It also sets the grade stars and the job background, and picks an icon. Weapons get a live
 * picture instead of an icon: the setter instantiates the weapon model as _target, and
 * OnTakePicture hands it to a tagged photo camera that renders into a new RenderTexture. Start and
 * the uid setter share _isStart to decide which of them requests that picture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIEquip_Inven_Item : MonoBehaviour {

	bool _select = false;
	
	public UISprite itemSpr;
	public UITexture itemPic;
	
	public UISprite BtnSelected;
	
	public UISprite itemType_BG;

	public UISprite Check;

	/// <summary>
	/// Read-only result of the last uid assignment; only the weapon, parts and talisman branches
	/// change it, so uid -1 or an unhandled item type keeps the previous value.
	/// </summary>
	public bool isCanEquip
	{
		get{return _isCanEquip;}
	}
	
	/// <summary>
	/// Setting select mirrors the value onto the BtnSelected highlight, and skips that when the
	/// sprite is not assigned.
	/// </summary>
	public bool select
	{
		get
		{
			return _select;
		}
		set
		{
			_select = value;
			if( BtnSelected )
			{
				BtnSelected.gameObject.SetActive( _select );
			}
		}
	}

	// Use this for initialization
	void Start () {
		// Hides the selection highlight at startup. A picture is taken here only when uid was set
		// before Start and no parts or talisman branch has set _noPicture.
		select = false;
		if( _uid != -1 && _noPicture == false )
		{
			StartCoroutine( OnTakePicture() );		
		}
		// From now on the uid setter takes the picture itself instead of leaving it to Start.
		_isStart = true;
	}
	
	int _uid = -1;
	bool _isCanEquip = false;
	public int uid
	{
		get
		{
			return _uid;
		}
		set
		{
			// A new model and picture are built only when the uid actually changes; assigning the
			// same uid again still refreshes the lock overlay, stars and background.
			bool isMakePhoto = false;
			if( _uid != value )
			{
				isMakePhoto = true;
				_uid = value;
			}
			
			// Defaults for uid -1 and for unhandled item types: job 0 gives the 'inven_item_all'
			// background and grade 1 shows one star.
			int useJob = 0;
			int itemGrade = 1;
			
			if( _uid == -1 )
			{
			}
			else
			{
				// Requires a selected squad entry; its playerIndex picks the player whose
				// character ID is compared against the item.
				int _SquadNum = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;
				int _CharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_SquadNum)._charID;
				int _WeaponID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_SquadNum)._weapon1ID;
				
				if( (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid].GetItemType()) == ItemObject.E_ITEM_TYPE.E_ITEM_WEAPON )
				{
					int UserChar = CSVLoader<WeaponTable>.instance.GetData()[(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as WeaponItem)._weaponID].useChar;
					int UseID = CSVLoader<CharTable>.instance.GetData()[UserChar].job_Id;
					
					useJob = UseID;

					WeaponItem data = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as WeaponItem;

					itemGrade = data.grade;
					
					// A weapon is equipable only when its table's useChar equals the player's
					// character ID; the mode check below can still override this.
					if ( _CharID == UserChar )
					{
						imgClose.gameObject.SetActive(false);
						
						_isCanEquip = true;
					}
					else
					{
						imgClose.gameObject.SetActive(true);
						
						_isCanEquip = false;
					}
					// Outside weapon list mode every weapon is locked, whatever the character
					// match.
					if (MonoSingleton<UIEquip_Inven>.instance.currentMode!=UIEquip_Inven.E_MODE_LIST.E_MODE_WEAPON)
					{
						imgClose.gameObject.SetActive(true);
						
						_isCanEquip = false;
					}
					
					if( isMakePhoto )
					{
						// Builds the display model from the weapon table's prefab path, with all
						// four part levels forced to 1, and keeps it as the photo target.
						GameObject weaponRes = Resources.Load( CSVLoader<WeaponTable>.instance.GetData()[ data._weaponID ].prefabPath ) as GameObject;
						GameObject weaponObj = GameObject.Instantiate( weaponRes ) as GameObject;
						
						WeaponObject wObj = weaponObj.GetComponent<WeaponObject>();
						
						wObj.weaponUID = _uid;
						wObj._partsLevel[0] = 1;
						wObj._partsLevel[1] = 1;
						wObj._partsLevel[2] = 1;
						wObj._partsLevel[3] = 1;
						
						wObj.UpdateParts();
						
						_target = weaponObj;
					}
					
					itemSpr.gameObject.SetActive(false);
					itemPic.gameObject.SetActive(true);
				}
				else if( (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid].GetItemType()) == ItemObject.E_ITEM_TYPE.E_ITEM_PATRS )
				{					
					PartsItem data = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as PartsItem;
					
					itemGrade = data.grade;
					
					_isCanEquip = true;
					
					// Part types 1 to 4 choose the icon and hide the lock overlay; any other type
					// leaves the icon and overlay as they were.
					if( data._partsType == 1)
					{
						imgClose.gameObject.SetActive(false);
						itemSpr.spriteName = "part_A";
					}
					
					if( data._partsType == 2)
					{
						imgClose.gameObject.SetActive(false);
						itemSpr.spriteName = "part_B";
					}
					
					if( data._partsType == 3)
					{
						imgClose.gameObject.SetActive(false);
						itemSpr.spriteName = "part_C";
					}
					
					if( data._partsType == 4)
					{
						imgClose.gameObject.SetActive(false);
						itemSpr.spriteName = "part_D";
					}
					
					// Parts use a sprite icon, so the picture is cancelled, and _noPicture stops
					// Start from taking one.
					isMakePhoto = false;
					
					_noPicture = true;
					
					itemPic.gameObject.SetActive(false);
					itemSpr.gameObject.SetActive(true);
				}
				else if( (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid].GetItemType()) == ItemObject.E_ITEM_TYPE.E_ITEM_TALISMAN )
				{
					int _ID = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as TalismanItem)._talismanID;
					TalismanItem data = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[_uid] as TalismanItem;
					itemGrade = data.grade;
					imgClose.gameObject.SetActive(false);
					_isCanEquip = true;

					// Talismans are equipable except outside pendant mode, where they are shown
					// locked.
					if( (MonoSingleton<UIEquip_Inven>.instance.currentMode!=UIEquip_Inven.E_MODE_LIST.E_MODE_PENDENT))
					{
						imgClose.gameObject.SetActive(true);
						_isCanEquip = false;
					}
					
					isMakePhoto = false;
					
					_noPicture = true;
					
					itemPic.gameObject.SetActive(false);
					itemSpr.gameObject.SetActive(true);
					
					// The icon name is built from the talisman ID, e.g. ID 3 gives 'pendant_3'.
					itemSpr.spriteName = string.Format("pendant_{0}", _ID.ToString());
				}
				else
				{
					
				}
				
				// Before Start has run, the picture is left for Start to request.
				if( _isStart && isMakePhoto )
				{
					StartCoroutine( OnTakePicture() );
				}
			}

			SelectUseJob(useJob);
			CheckItemGrade(itemGrade);
		}
	}
	
	public UISprite imgClose;

	/// <summary>
	/// Maps jobs 1 to 3 to their background sprites; any other value, including the default 0, uses
	/// the shared 'all' sprite.
	/// </summary>
	private void SelectUseJob(int jobID)
	{
		switch (jobID)
		{
		case 1:	itemType_BG.spriteName = "inven_item_assault";	break;
		case 2:	itemType_BG.spriteName = "inven_item_defender";	break;
		case 3:	itemType_BG.spriteName = "inven_item_support";	break;
		default : itemType_BG.spriteName = "inven_item_all";	break;
		}
	}

	public GameObject gridGrade;
	
	/// <summary>
	/// Shows the grade as the first N children of gridGrade, e.g. grade 2 activates children 0 and
	/// 1 and hides child 2. Grades outside 1 to 3 leave the stars unchanged, and gridGrade needs at
	/// least three children.
	/// </summary>
	private void CheckItemGrade(int itemGrade)
	{
		switch(itemGrade)
		{
		case 1:
			gridGrade.transform.GetChild(0).gameObject.SetActive(true);
			gridGrade.transform.GetChild(1).gameObject.SetActive(false);
			gridGrade.transform.GetChild(2).gameObject.SetActive(false);
			break;
		case 2 :
			gridGrade.transform.GetChild(0).gameObject.SetActive(true);
			gridGrade.transform.GetChild(1).gameObject.SetActive(true);
			gridGrade.transform.GetChild(2).gameObject.SetActive(false);
			break;
		case 3 :
			gridGrade.transform.GetChild(0).gameObject.SetActive(true);
			gridGrade.transform.GetChild(1).gameObject.SetActive(true);
			gridGrade.transform.GetChild(2).gameObject.SetActive(true);
			break;
		}
	}
	
	void OnClick()
	{
	}

	void OnEnable()
	{
	}
	
	GameObject _target;
	
	bool _noPicture = false;
	bool _isStart = false;
	
	/// <summary>
	/// Public entry that shows the picture widget again.
	/// </summary>
	public void OnSuccedPhoto()
	{
		itemPic.gameObject.SetActive( true );
	}
	
	/// <summary>
	/// Shows the picture widget, then needs both a weapon model and a camera tagged 'UI_PIC_CAM'
	/// with a Camera. With both present, it creates a 256x256 ARGB32 render texture with a 24-bit
	/// depth buffer as the widget's texture. It then registers this object, the texture and the
	/// model with TakePhotoCam. Without a target or camera it ends with no picture.
	/// </summary>
	protected IEnumerator OnTakePicture()
	{
		itemPic.gameObject.SetActive( true );
		
		if( _target == null )
		{
			yield break;
		}

		GameObject camObject = GameObject.FindGameObjectWithTag( "UI_PIC_CAM" );
		if( camObject )
		{
			Camera photoCam = camObject.GetComponent<Camera>();
			if( photoCam )
			{
				RenderTexture photoTex = new RenderTexture( 256, 256, 24, RenderTextureFormat.ARGB32 );
				photoTex.filterMode = FilterMode.Bilinear;
				// The material is copied so the texture swap applies to this widget's own material
				// instance.
				Material phothmat = new Material(itemPic.material);
				itemPic.material = phothmat;
				
				itemPic.mainTexture = photoTex;
				camObject.GetComponent<TakePhotoCam>().Add( gameObject, (RenderTexture)itemPic.mainTexture, _target );
			}
		}
		
		yield break;
	}
}
