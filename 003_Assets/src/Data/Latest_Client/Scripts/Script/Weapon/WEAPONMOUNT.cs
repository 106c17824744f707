// 무기 장착 손 (WeaponTable.equipPos)
public enum WEAPONMOUNT
{
	NONE = 0,
	LEFT = 1,
	RIGHT = 2,
}
