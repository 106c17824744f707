/*
 * Drives the lobby's character panel: setting curCharIndex resolves the character ID from
 * UserDataMgr, swaps the 3D model under _charPos, and fills the stat, skill, experience and bullet
 * widgets from the player record plus CharTable, SkillTable, ReaderSkillTable, ExpTable and
 * GameTextTable. The stat buttons spend or refund the player's stat points directly on the shared
 * UserDataMgr record, queue a full stat snapshot to NordeRenProtocol, and then redraw through
 * OnRecvCharInfo. The skill-upgrade buttons look up the next level's price and compare it with
 * bucks. They then show either an error notice or a confirmation that hands NoticeUI this object
 * and a send method's name. The send methods only queue a request and leave local data unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class LobbyChar : MonoSingleton<LobbyChar> {

	int _cutListIndex = 0;
	public int cutListIndex {
		get {
			return _cutListIndex;
		} set {
			// ResetList runs only when the value really changes. Code inside this class writes
			// _cutListIndex directly to go back to 0 without triggering it.
			if( _cutListIndex != value ) {
				_cutListIndex = value;
				ResetList();
			}
		}
	}

	public GameObject _charPos;
	public GameObject _weaponPos;
	/// <summary>
	/// Starts at -1 so that the first assignment of 0 through curCharIndex still counts as a change
	/// and loads the panel.
	/// </summary>
	int _curCharIndex = -1;
	public int curCharID{
		get{
			return _curCharID;
		}
	}
	int _curCharID = -1;
	/// <summary>
	/// ID of the character whose model is currently parented under _charPos. It starts at -1 so the
	/// first OnRecvCharInfo call always spawns a model. Later calls skip the destroy-and-reload
	/// step while the ID stays the same.
	/// </summary>
	int _preCharID = -1;
	
	int _curWeaponUID = -1;
	public int curCharIndex {
		get {
			return _curCharIndex;
		} set {
			// _curCharID must be assigned before OnRecvCharInfo runs, because that method reads it
			// both to decide whether to reload the model and to find the player slot.
			if( curCharIndex != value ) {
				_curCharIndex = value;
				_curCharID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_curCharIndex)._charID;
				OnRecvCharInfo();
				OnRecvItemInfo();
				// Assigned to the backing field rather than the property, so switching characters
				// resets the list position without calling ResetList.
				_cutListIndex = 0;
			}
		}
	}

	public GameObject[] _partsPos = new GameObject[4];
	
	public UILabel _playerSP;
	public UILabel _playerName;
	public UISprite _playerExp;
	
	
	public UILabel[] _weaponBaseValue = new UILabel[5];
	public UILabel[] _weaponOptionValue = new UILabel[5];
	public UILabel[] _weaponSumValue = new UILabel[5];

	public UILabel[] _charBaseValue = new UILabel[5];
	public UILabel[] _charOptionValue = new UILabel[5];
	public UILabel[] _charSumValue = new UILabel[5];
	
	public UISprite _activeSkill;
	public UISprite _passiveSkill;
	public UISprite _talisman;
	public UISprite _bullet;
	public UILabel _activeSkillName;
	public UILabel _passiveSkillName;
	public UILabel _activeSkillDesc;
	public UILabel _passiveSkillDesc;

	Dictionary<int, int> _itemInfo = new Dictionary<int, int>();
	Dictionary<int, int> _listInfo = new Dictionary<int, int>();

	public GameObject[] _optionBtn = new GameObject[5];

	/// <summary>
	/// Rebuilds the whole panel for _curCharID. The model is reloaded only when the ID differs from
	/// _preCharID. Every label is rewritten on each call, which is why the stat and skill handlers
	/// call it again after changing data.
	/// </summary>
	void OnRecvCharInfo() {
		
		if( _preCharID != _curCharID ) {
			Transform child = null;
			for( int i = 0; i < _charPos.transform.childCount; ++i ) {
				// Removes whatever model was spawned for the previously shown character before the
				// new prefab is instantiated.
				child = _charPos.transform.GetChild(0); 
				Destroy( child.gameObject );
			}
			
			GameObject goChar = null;
			
			// The prefab path comes from the CharTable row keyed by _curCharID. If Resources.Load
			// finds nothing, no model is spawned, but _preCharID is still updated below, so a
			// later call with the same ID will not try to load it again.
			goChar = Resources.Load( CSVLoader<CharTable>.instance.GetData()[_curCharID].prefabPath ) as GameObject;
			if( goChar ) {
				goChar = Instantiate(goChar) as GameObject;
				// Parents the instance to the anchor and then zeroes its local position and
				// rotation, so the model sits exactly on _charPos whatever its prefab transform
				// was.
				goChar.transform.parent = _charPos.transform;
				goChar.transform.localPosition = Vector3.zero;
				goChar.transform.localRotation = Quaternion.identity;
				// The animator returned for this character is switched on and given the READY
				// flag, so the lobby model plays that state instead of staying idle.
				Animator anim = PlayerController.SetPlayerAni(goChar, _curCharID);
				if( anim ) {
					anim.enabled = true;
					anim.SetBool("READY", true);
				}
			}	
			
			_preCharID = _curCharID;
		}
		
		
		// Despite its name, size holds the player slot index for _curCharID, or -1 when the user
		// has no player with that character. Every GetPlayer call below uses this index.
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		if( size != -1 ) {
			
			// Base values come from the static CharTable row for the player's _charID. The option
			// labels hold the points the player has assigned.
			_charBaseValue[0].text = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID].health.ToString();
			_charBaseValue[1].text = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID].damage.ToString();
			_charBaseValue[2].text = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID].defense.ToString();
			_charBaseValue[3].text = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID].speed.ToString();
			_charBaseValue[4].text = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID].critical.ToString();
			
			_charOptionValue[0].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint.ToString();
			_charOptionValue[1].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint.ToString();
			_charOptionValue[2].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint.ToString();
			_charOptionValue[3].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint.ToString();
			_charOptionValue[4].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint.ToString();
			// A _talismanUID above -1 means a talisman is equipped. Its item is fetched from
			// GetItems by that UID and cast with as to TalismanItem. Each sum is then the assigned
			// points plus the talisman bonus, for example _hpPoint 3 with a talisman _hp of 10
			// shows 13. The CharTable base value is not part of the sum.
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._talismanUID > -1 ) {
				_charSumValue[0].text = ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint + 
				                         (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._talismanUID] as TalismanItem )._hp ).ToString();
				_charSumValue[1].text = ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint + 
				                         (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._talismanUID] as TalismanItem )._att ).ToString();
				_charSumValue[2].text = ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint + 
				                         (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._talismanUID] as TalismanItem )._def ).ToString();
				_charSumValue[3].text = ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint + 
				                         (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._talismanUID] as TalismanItem )._agi ).ToString();
				_charSumValue[4].text = ( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint + 
				                         (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._talismanUID] as TalismanItem )._cri ).ToString();
			} else {
				// With no talisman, each sum label just repeats the assigned points.
				_charSumValue[0].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint.ToString();
				_charSumValue[1].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint.ToString();
				_charSumValue[2].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint.ToString();
				_charSumValue[3].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint.ToString();
				_charSumValue[4].text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint.ToString();
			}
			
			_activeSkill.gameObject.SetActive(true);
			_activeSkillName.gameObject.SetActive(true);
			
			// The icon name is built by subtracting 300 from the skill ID, so a _skillID of 305
			// selects the sprite ac_skill5_nor.
			_activeSkill.spriteName = "ac_skill"+(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillID - 300) + "_nor";
			// Two-step lookup: the SkillTable row for the player's _skillID supplies text IDs, and
			// GameTextTable turns those into the displayed name and description.
			_activeSkillName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillID].nameID].desc;
			_activeSkillDesc.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<SkillTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillID].descID].desc;
			_playerSP.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint.ToString();
			// The passive skill shows only when leaderSkill has an entry for the player's
			// _passiveID. That entry's skillID then keys both ReaderSkillTable and the sprite
			// name, for example 12 selects ps_skill12_nor.
			if( !MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill.ContainsKey( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._passiveID ) ) {
				_passiveSkill.enabled = false;
				_passiveSkillName.gameObject.SetActive(false);
				_passiveSkillDesc.gameObject.SetActive(false);
			} else {
				_passiveSkill.enabled = true;
				_passiveSkillName.gameObject.SetActive(true);
				_passiveSkillDesc.gameObject.SetActive(true);
				
				int id = MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._passiveID ].skillID;
				
				_passiveSkill.spriteName = "ps_skill"+id+"_nor";
				
				_passiveSkillName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<ReaderSkillTable>.instance.GetData()[id].nameID].desc;
				_passiveSkillDesc.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<ReaderSkillTable>.instance.GetData()[id].descID].desc;
			}
			
			// The five stat buttons stay visible while at least one stat point is left to spend,
			// and are hidden at zero.
			if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0 ) {
				for( int i = 0; i < 5; ++i ) {
					_optionBtn[i].SetActive(true);
				}
			} else {
				for( int i = 0; i < 5; ++i ) {
					_optionBtn[i].SetActive(false);
				}
			}
			
			int nameID = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID].name_Id;
			_playerName.text = CSVLoader<GameTextTable>.instance.GetData()[nameID].desc;
			
			int level = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._level;
			// Below level 40 the bar shows progress between this level's and the next level's
			// ExpTable thresholds. For example, exp 150 with thresholds 100 and 200 gives (150 -
			// 100) / (200 - 100) = 0.5. At level 40 and above the bar is set to empty, and the
			// level + 1 row is never read.
			if( level < 40 ) {
				float exp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._exp;
				
				_playerExp.fillAmount = ( exp - CSVLoader<ExpTable>.instance.GetData()[level].Exp ) / ( (float)CSVLoader<ExpTable>.instance.GetData()[level+1].Exp - (float)CSVLoader<ExpTable>.instance.GetData()[level].Exp );
			} else {
				_playerExp.fillAmount = 0.0f;
			}
			
			_bullet.enabled = true;
			// The bullet UID is read as an item type. Four box types each pick their own upgrade
			// sprite, and any other value, including no box, hides the sprite.
			switch( (E_GAMEITEM_TYPE)MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._bulletUID ) {
			case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_FIRE_BOX : _bullet.spriteName = "bullet_upgrade2"; break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_ICE_BOX : _bullet.spriteName = "bullet_upgrade3"; break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_THUNDER_BOX : _bullet.spriteName = "bullet_upgrade1"; break;
			case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_POISON_BOX : _bullet.spriteName = "bullet_upgrade4"; break;
			default: _bullet.enabled = false; break;
			}
			
		} else {
			// No player owns this character, so the skill widgets and the bullet icon are hidden.
			// The stat labels keep whatever they showed before.
			_activeSkill.gameObject.SetActive(false);
			_activeSkillName.gameObject.SetActive(false);
			_passiveSkill.gameObject.SetActive(false);
			_passiveSkillName.gameObject.SetActive(false);
			
			_bullet.enabled = false;
		}
	}
	
	void OnRecvItemInfo() {
	}
	
	/// <summary>
	/// Each time the panel is enabled the list position returns to 0, written directly so that
	/// ResetList is not triggered.
	/// </summary>
	void OnEnable() {
		_cutListIndex = 0;
	}


	void RefreshListParts( int nType ) {
	}

	void RefreshListWeapon() {

	}
	
	/// <summary>
	/// These five handlers each point LobbyEquipList at one equipment category: none for the weapon
	/// list, then scope, barrel, magazine and muzzle. Each also resets the list position to 0
	/// without calling ResetList.
	/// </summary>
	void ResetListWeapon() {
		MonoSingleton<LobbyEquipList>.instance.listType = E_PARTS_TYPE.E_PARTS_NONE;
		_cutListIndex = 0;
	}

	void ResetListParts1() {
		MonoSingleton<LobbyEquipList>.instance.listType = E_PARTS_TYPE.E_PARTS_SCOPE;
		_cutListIndex = 0;
	}

	void ResetListParts2() {
		MonoSingleton<LobbyEquipList>.instance.listType = E_PARTS_TYPE.E_PARTS_BARREL;
		_cutListIndex = 0;
	}

	void ResetListParts3() {
		MonoSingleton<LobbyEquipList>.instance.listType = E_PARTS_TYPE.E_PARTS_MAGAZINE;
		_cutListIndex = 0;
	}

	void ResetListParts4() {
		MonoSingleton<LobbyEquipList>.instance.listType = E_PARTS_TYPE.E_PARTS_MUZZLE;
		_cutListIndex = 0;
	}

	void ChangeList(int nIndex) {
	}
	
	/// <summary>
	/// These three handlers forward to ChangeList with the fixed indexes 0, 1 and 2.
	/// </summary>
	void ChangeList1() {
		ChangeList(0);
	}
	
	void ChangeList2() {
		ChangeList(1);
	}
	
	void ChangeList3() {
		ChangeList(2);
	}
	
	void ResetList() {
	}

	/// <summary>
	/// Spends one stat point on health, and only if one is left. At zero points nothing changes
	/// locally, but the request is still queued and the panel redrawn. The same sequence (change
	/// the data, refresh the buttons, send the snapshot, redraw) is shared by all five OnClickAdd
	/// handlers.
	/// </summary>
	void OnClickAdd_HP() {
		
		// GetPlayerIndex maps the character ID back to the slot, because the handler works from
		// _curCharID rather than _curCharIndex.
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);

		// The decrement and increment go straight into the player record held by UserDataMgr, so
		// every later GetPlayer call, including the one in OnRecvCharInfo, sees the new values at
		// once.
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0) {
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint--;
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint++;
		}
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0 ) {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(true);
			}
		} else {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(false);
			}
		}
		
		// Doubled braces become literal JSON braces in string.Format. UserID is the only quoted
		// value. The request carries the player's whole stat state rather than just the change,
		// with CRITICAL taking _criticalPoint, SPEED taking _speedPoint and ABOX taking
		// _bulletUID.
		string data = string.Format("{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":{2}, \"SKILLLEVEL\":{3}, \"HEALTH\":{4}, \"ATTACK\":{5}, \"DEFENCE\":{6}, \"CRITICAL\":{7}, \"SPEED\":{8}, \"ABOX\":{9}}}", 
		                            (MonoSingleton<UserDataMgr>.instance.userInfo.userID),
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._uid,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint, 
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._bulletUID);
		// The request is queued before the redraw, and the local values are already updated, so
		// the panel does not wait for a reply.
		MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(data);
		
		OnRecvCharInfo();
	}

	/// <summary>
	/// Same sequence as OnClickAdd_HP, but the spent point goes into _attackPoint, sent as ATTACK.
	/// </summary>
	void OnClickAdd_ATT() {
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0) {
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint--;
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint++;
		}
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0 ) {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(true);
			}
		} else {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(false);
			}
		}
		
		string data = string.Format("{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":{2}, \"SKILLLEVEL\":{3}, \"HEALTH\":{4}, \"ATTACK\":{5}, \"DEFENCE\":{6}, \"CRITICAL\":{7}, \"SPEED\":{8}, \"ABOX\":{9}}}", 
		                            (MonoSingleton<UserDataMgr>.instance.userInfo.userID),
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._uid,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint, 
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._bulletUID);
		MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(data);
		
		OnRecvCharInfo();
	}

	/// <summary>
	/// Same sequence as OnClickAdd_HP, but the spent point goes into _defensePoint, sent as
	/// DEFENCE.
	/// </summary>
	void OnClickAdd_DEF() {
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0) {
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint--;
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint++;
		}
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0 ) {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(true);
			}
		} else {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(false);
			}
		}
		
		string data = string.Format("{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":{2}, \"SKILLLEVEL\":{3}, \"HEALTH\":{4}, \"ATTACK\":{5}, \"DEFENCE\":{6}, \"CRITICAL\":{7}, \"SPEED\":{8}, \"ABOX\":{9}}}", 
		                            (MonoSingleton<UserDataMgr>.instance.userInfo.userID),
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._uid,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint, 
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._bulletUID);
		MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(data);
		
		OnRecvCharInfo();
	}

	/// <summary>
	/// Same sequence as OnClickAdd_HP, but the spent point goes into _speedPoint, which the request
	/// sends under SPEED.
	/// </summary>
	void OnClickAdd_AGI() {
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0) {
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint--;
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint++;
		}
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0 ) {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(true);
			}
		} else {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(false);
			}
		}
		
		string data = string.Format("{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":{2}, \"SKILLLEVEL\":{3}, \"HEALTH\":{4}, \"ATTACK\":{5}, \"DEFENCE\":{6}, \"CRITICAL\":{7}, \"SPEED\":{8}, \"ABOX\":{9}}}", 
		                            (MonoSingleton<UserDataMgr>.instance.userInfo.userID),
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._uid,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint, 
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._bulletUID);
		MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(data);
		
		OnRecvCharInfo();
	}

	/// <summary>
	/// Same sequence as OnClickAdd_HP, but the spent point goes into _criticalPoint, sent as
	/// CRITICAL.
	/// </summary>
	void OnClickAdd_CRI() {
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0) {
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint--;
			MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint++;
		}
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint > 0 ) {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(true);
			}
		} else {
			for( int i = 0; i < 5; ++i ) {
				_optionBtn[i].SetActive(false);
			}
		}
		
		string data = string.Format("{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":{2}, \"SKILLLEVEL\":{3}, \"HEALTH\":{4}, \"ATTACK\":{5}, \"DEFENCE\":{6}, \"CRITICAL\":{7}, \"SPEED\":{8}, \"ABOX\":{9}}}", 
		                            (MonoSingleton<UserDataMgr>.instance.userInfo.userID),
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._uid,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint, 
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._bulletUID);
		MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(data);
		
		OnRecvCharInfo();
	}

	/// <summary>
	/// Refunds every assigned point into _statPoint and zeroes the five stats. For example, 2 free
	/// points plus stats 3, 1, 0, 4 and 0 leave 10 free points and all stats at 0. The order
	/// matters: the sums must be added before the fields are cleared. The snapshot is then queued
	/// and the panel redrawn, which shows the stat buttons again whenever the total is above zero.
	/// </summary>
	void OnClickResetStat() {

		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);

		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint += MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint += MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint += MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint += MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint += MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint;
		
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint = 0;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint = 0;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint = 0;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint = 0;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint = 0;
		
		string data = string.Format("{{\"Command\":10008, \"UserID\":\"{0}\", \"UID\":{1}, \"STATPOINT\":{2}, \"SKILLLEVEL\":{3}, \"HEALTH\":{4}, \"ATTACK\":{5}, \"DEFENCE\":{6}, \"CRITICAL\":{7}, \"SPEED\":{8}, \"ABOX\":{9}}}", 
		                            (MonoSingleton<UserDataMgr>.instance.userInfo.userID),
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._uid,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._statPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._hpPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._attackPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._defensePoint, 
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._criticalPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._speedPoint,
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._bulletUID);
		MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(data);
		
		OnRecvCharInfo();
	}

	int _talismanUID = -1;
	/// <summary>
	/// Allows an upgrade only while _skillLevel is below 4. It scans SkillTable for the first row
	/// whose charID matches the player and whose level is one above the current one. If no row
	/// matches, price stays 0 and the confirmation offers the upgrade for 0.
	/// </summary>
	void OnClickActiveSkillUp() {
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel < 4 ) {
			int price = 0;
			foreach( KeyValuePair<int, SkillTable.sData> data in CSVLoader<SkillTable>.instance.GetData()) {
				if( data.Value.charID == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID ) {
					if( data.Value.level == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel + 1 ) {
						price = data.Value.price;
						break;
					}
				}
			}
			
			// A price above the user's bucks shows a plain notice. Otherwise the confirmation text
			// ends with the price and "Bucks", and NoticeUI is given this GameObject and the name
			// OnSendActiveSkillUp.
			if( price > MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks ) {
				NoticeUI.instance.msgBtn = CSVLoader<GameTextTable>.instance.GetData()[70004].desc;
			} else {
				NoticeUI.instance.msgSelectBtn = CSVLoader<GameTextTable>.instance.GetData()[70007].desc+price.ToString()+"Bucks";
				NoticeUI.instance._target = this.gameObject;
				NoticeUI.instance._functionName = "OnSendActiveSkillUp";
			}
		} else {
			NoticeUI.instance.msgBtn = CSVLoader<GameTextTable>.instance.GetData()[70008].desc;
		}
	}

	/// <summary>
	/// Looks up the next passive level: 1 when the player has no leaderSkill entry yet, otherwise
	/// that entry's skillLevel + 1. The price check and notice handling then follow the
	/// active-skill handler.
	/// </summary>
	void OnClickPassiveSkillUp() {
		int level  = 1;
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill.ContainsKey(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._passiveID) ) {
			level = MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._passiveID ].skillLevel + 1;
		}
		
		int skillID = -1;
		int price = 0;
		// This scan has no break, so if several ReaderSkillTable rows match, the last one in
		// dictionary enumeration order supplies both skillID and price. skillID staying at -1
		// means no row exists for that level, and the notice at 70008 is shown instead of a
		// confirmation.
		foreach( KeyValuePair<int, ReaderSkillTable.sData> data in CSVLoader<ReaderSkillTable>.instance.GetData()) {
			if( data.Value.charID == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID ) {
				if( data.Value.level == level ) {
					skillID = data.Key;
					price = data.Value.price;
				}
			}
		}
		
		if( skillID != -1 ) {
			if( price > MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks ) {
				NoticeUI.instance.msgBtn = CSVLoader<GameTextTable>.instance.GetData()[70004].desc;
			} else {
				NoticeUI.instance.msgSelectBtn = CSVLoader<GameTextTable>.instance.GetData()[70007].desc+price.ToString()+"Bucks";
				NoticeUI.instance._target = this.gameObject;
				NoticeUI.instance._functionName = "OnSendPassiveSkillUp";
			}
		} else {
			NoticeUI.instance.msgBtn = CSVLoader<GameTextTable>.instance.GetData()[70008].desc;
		}
	}

	/// <summary>
	/// Queues the active-skill upgrade as the current _skillLevel + 1 for the player's UID. Local
	/// skill data is left untouched here, so the level shown changes only once something else
	/// updates the player record.
	/// </summary>
	void OnSendActiveSkillUp() {
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		string data = string.Format("{{\"Command\":10029, \"UserID\":\"{0}\", \"UID\":{1}, \"SKILLLEVEL\":{2}}}", 
		                             (MonoSingleton<UserDataMgr>.instance.userInfo.userID), 
		                             MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._uid,
		                            (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._skillLevel+1));
		MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(data);
	}

	/// <summary>
	/// Repeats the lookup from OnClickPassiveSkillUp instead of sharing its result, so both resolve
	/// the same skill ID as long as leaderSkill and the table are unchanged in between. Price is
	/// not checked again here.
	/// </summary>
	void OnSendPassiveSkillUp() {
		int size = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayerIndex(_curCharID);
		int level = 1;
		int skillID = -1;
		if( MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill.ContainsKey(MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._passiveID) ) {
			level = MonoSingleton<UserDataMgr>.instance.userGameInfo.leaderSkill[ MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._passiveID ].skillLevel + 1;
		}

		foreach( KeyValuePair<int, ReaderSkillTable.sData> data in CSVLoader<ReaderSkillTable>.instance.GetData()) {
			if( data.Value.charID == MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(size)._charID ) {
				if( data.Value.level == level ) {
					skillID = data.Key;
				}
			}
		}

		// The request is queued only when a row for the next level was found, and it sends that
		// row's key as SKILLID, not a level number.
		if( skillID != -1 ) {
			string data = string.Format("{{\"Command\":10028, \"UserID\":\"{0}\", \"SKILLID\":{1}}}", 
			                            (MonoSingleton<UserDataMgr>.instance.userInfo.userID),
			                            (skillID));
			MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(data);
		}
	}
}
