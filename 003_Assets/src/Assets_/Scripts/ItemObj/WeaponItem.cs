using UnityEngine;

public partial class WeaponItem : ItemObject {

	public int		_weaponID;		// WeaponTable 키
	// 부품 슬롯 (PartsTable.type 0-3), -1 = 없음
	public int		_parts0UID;
	public int		_parts1UID;
	public int		_parts2UID;
	public int		_parts3UID;
	// 무기 옵션 (서버 값 / 100)
	public float	_ATT;
	public float	_RANGE;
	public float	_ROF;
	public float	_CRI;
	public float	_AMMO;

	public WeaponItem () {
		_weaponID	= 0;
		_parts0UID	= _parts1UID = _parts2UID = _parts3UID = -1;
		_useUID		= 0;		// 0 = 미장착, 그 외 캐릭터 코드
		_eType		= E_ITEM_TYPE.E_ITEM_WEAPON;
	}
}
