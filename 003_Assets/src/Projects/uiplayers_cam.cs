/*
 * Builds the 3D character models for the players screen. In Start, OnRecvCharacterALL puts one
 * model for each character ID from 101 to 112 under the matching playerPos anchor, in the READY
 * animation state, and adds it to playerList. Setting selectIndex clears selectChar and, unless
 * the index is -1, builds that player's character there with the equipped weapon mounted on the
 * equip points that the weapon's equipPos allows. Parts that have a UID get level 2.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPlayers_Cam : MonoSingleton<UIPlayers_Cam> {
			
	public GameObject selectChar;
	/// <summary>
	/// Needs at least 12 anchors, because character ID i goes to playerPos[i - 101].
	/// </summary>
	public GameObject[] playerPos;
	
	private List<GameObject> _playerList = new List<GameObject>();
	/// <summary>
	/// Each OnRecvCharacterALL call adds to this list; this class never removes entries.
	/// </summary>
	public List<GameObject> playerList {
		get { return _playerList;}	
	}
	
	// Use this for initialization
	void Start () {	
		OnRecvCharacterALL();
	}
	
	/// <summary>
	/// -1 means no selection. Assigning the property rebuilds the preview at once.
	/// </summary>
	private int _selectIndex = -1;
	public int selectIndex {
		get {return _selectIndex; }	
		set { 
			_selectIndex = value;
			SelectChar();
		}
	}
	
	/// <summary>
	/// Clears the preview, then instantiates the player's character prefab from CharTable. If
	/// Resources.Load finds no prefab, the preview stays empty.
	/// </summary>
	private void SelectChar() {
		// DestroyImmediate lowers childCount at once, so this loop ends. A deferred destroy would
		// keep the count unchanged.
		while(selectChar.transform.childCount > 0) {
			Object.DestroyImmediate(selectChar.transform.GetChild(0).gameObject);
		}	
		
		
		if(_selectIndex != -1) {
			int character_id = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_selectIndex)._charID;
			int weapon_uid =  MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(_selectIndex)._weapon1ID;
			
			GameObject retObject = null;
			retObject = Resources.Load(CSVLoader<CharTable>.instance.GetData()[character_id].prefabPath) as GameObject;
			if(retObject) {
				retObject = Object.Instantiate(retObject) as GameObject;
				
				// Setting parent keeps the world transform, which changes localScale; the prefab's
				// own scale is saved first and put back after.
				Vector3 scale = Vector3.one;
				scale = retObject.transform.localScale;
				retObject.transform.parent = selectChar.transform;
				retObject.transform.localPosition = Vector3.zero;
				retObject.transform.localRotation = Quaternion.identity;
				retObject.transform.localScale = scale;
				
					
				Animator charAnimator = PlayerController.SetPlayerAni(retObject,character_id);
				if(charAnimator) {
					charAnimator.enabled = true;
				}

				AttackAnimation playerAS = retObject.GetComponent<AttackAnimation>();	
				
				// A weapon UID of -1 means no weapon. The model also needs an AttackAnimation for
				// anything to be mounted.
				if(playerAS && weapon_uid != -1) {
					GameObject objWeapon = null;
					// The item with this UID must be a WeaponItem; its _weaponID selects the
					// WeaponTable row.
					int weapon_id = (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._weaponID;
					objWeapon = Resources.Load(CSVLoader<WeaponTable>.instance.GetData()[weapon_id].prefabPath) as GameObject;
					
					// equipPos 1 mounts on the first point, 2 on the second and 3 on both, and
					// each mount gets its own instance.
					if(playerAS._equipPos1) {
						if(CSVLoader<WeaponTable>.instance.GetData()[weapon_id].equipPos == 1 || CSVLoader<WeaponTable>.instance.GetData()[weapon_id].equipPos == 3) {
							
							// Copies the prefab's local transform so the weapon sits on the mount
							// the way the prefab is laid out.
							GameObject objTempWeapon = Object.Instantiate(objWeapon) as GameObject;
							objTempWeapon.transform.parent = playerAS._equipPos1;
							objTempWeapon.transform.localEulerAngles = objWeapon.transform.localEulerAngles;
							objTempWeapon.transform.localPosition = objWeapon.transform.localPosition;
							objTempWeapon.transform.localRotation = objWeapon.transform.localRotation;
							objTempWeapon.transform.localScale = objWeapon.transform.localScale;
							WeaponObject curWO = objTempWeapon.GetComponent<WeaponObject>();
							curWO.weaponUID = weapon_uid;
							curWO._initData = false;
							// Each of the four part slots gets level 2 when a part UID above 0 is
							// set, otherwise level 1.
							if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._parts0UID > 0) {
								curWO._partsLevel[0] = 2;
							}else {
								curWO._partsLevel[0] = 1;
							}
							if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._parts1UID > 0) {
								curWO._partsLevel[1] = 2;
							}else {
								curWO._partsLevel[1] = 1;
							}
							if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._parts2UID > 0) {
								curWO._partsLevel[2] = 2;
							}else {
								curWO._partsLevel[2] = 1;
							}
							if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._parts3UID > 0) {
								curWO._partsLevel[3] = 2;
							}else {
								curWO._partsLevel[3] = 1;
							}
							
							curWO.UpdateParts();
						}
					}
					if(playerAS._equipPos2) {
						if(CSVLoader<WeaponTable>.instance.GetData()[weapon_id].equipPos == 2 || CSVLoader<WeaponTable>.instance.GetData()[weapon_id].equipPos == 3) {
							GameObject objTempWeapon = Object.Instantiate(objWeapon) as GameObject;
							objTempWeapon.transform.parent = playerAS._equipPos2;
							objTempWeapon.transform.localEulerAngles = objWeapon.transform.localEulerAngles;
							objTempWeapon.transform.localPosition = objWeapon.transform.localPosition;
							objTempWeapon.transform.localRotation = objWeapon.transform.localRotation;
							objTempWeapon.transform.localScale = objWeapon.transform.localScale;
							WeaponObject curWO = objTempWeapon.GetComponent<WeaponObject>();
							curWO.weaponUID = weapon_uid;
							curWO._initData = false;
							if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._parts0UID > 0) {
								curWO._partsLevel[0] = 2;
							}else {
								curWO._partsLevel[0] = 1;
							}
							if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._parts1UID > 0) {
								curWO._partsLevel[1] = 2;
							}else {
								curWO._partsLevel[1] = 1;
							}
							if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._parts2UID > 0) {
								curWO._partsLevel[2] = 2;
							}else {
								curWO._partsLevel[2] = 1;
							}
							if((MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[weapon_uid] as WeaponItem)._parts3UID > 0) {
								curWO._partsLevel[3] = 2;
							}else {
								curWO._partsLevel[3] = 1;
							}
							
							curWO.UpdateParts();
						}
					}
					// Called after both mounts are handled, whether or not either one received a
					// weapon.
					playerAS.ResetEquip();
				}
			}
		}
	}
	
	private void OnRecvCharacterALL() {
		// Goes through the setter so the preview is rebuilt. At Start the index is -1, so this
		// only clears selectChar.
		selectIndex = _selectIndex;
		// For example, ID 105 is placed under playerPos[4].
		for(int i = 101; i < 113; ++i) {
			GameObject retObject = null;
			// A prefabPath of "0" skips the ID, and any models already under that anchor are kept.
			if(CSVLoader<CharTable>.instance.GetData()[i].prefabPath == "0") {
				continue;	
			}
			retObject = Resources.Load(CSVLoader<CharTable>.instance.GetData()[i].prefabPath) as GameObject;
			
			if(retObject) {
				while(playerPos[i - 101].transform.childCount > 0) {
					Object.DestroyImmediate(playerPos[i - 101].transform.GetChild(0).gameObject);
				}
				
				retObject = Object.Instantiate(retObject) as GameObject;
				
				Vector3 scale = Vector3.one;
				scale = retObject.transform.localScale;
				retObject.transform.parent = playerPos[i - 101].transform;
				retObject.transform.localPosition = Vector3.zero;
				retObject.transform.localRotation = Quaternion.identity;
				retObject.transform.localScale = scale;
				
					
				Animator charAnimator = PlayerController.SetPlayerAni(retObject,i);
				if(charAnimator) {
					charAnimator.enabled = true;
					// Only the roster models get READY set to true; the preview in SelectChar does
					// not.
					charAnimator.SetBool("READY",true);
				}
				_playerList.Add(retObject);
			}
		}
	}
}
