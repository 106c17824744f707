using UnityEngine;

public class WeaponItem : ItemObject {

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

	public WeaponItem ()
	{
		_weaponID	= 0;
		_parts0UID	= _parts1UID = _parts2UID = _parts3UID = -1;
		_useUID		= 0;		// 0 = 미장착, 그 외 캐릭터 코드
		_eType		= E_ITEM_TYPE.E_ITEM_WEAPON;
	}

	// 무기 능력치: WeaponTable 기본값 + 옵션 (부품 값은 호출하는 쪽이 더한다)
	public float weaponAttack	{ get { return (Table.damege_min + Table.damege_max) * 0.5f + _ATT; } }
	public float weaponRange	{ get { return Table.range + _RANGE; } }
	public float weaponROF		{ get { return Table.rateOfFire + _ROF; } }
	public float weaponCritical	{ get { return Table.critical + _CRI; } }
	public float weaponAMMO		{ get { return Table.ammoCap + _AMMO; } }

	WeaponTable.sData Table { get { return CSVLoader<WeaponTable>.instance.GetData()[_weaponID]; } }
}
