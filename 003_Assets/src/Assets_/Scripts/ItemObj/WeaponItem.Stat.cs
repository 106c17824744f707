// 무기 능력치: WeaponTable 기본값 + 옵션 (부품 값은 호출하는 쪽이 더한다)
public partial class WeaponItem
{
	public float weaponAttack	{ get { return (Table.damege_min + Table.damege_max) * 0.5f + _ATT; } }
	public float weaponRange	{ get { return Table.range + _RANGE; } }
	public float weaponROF		{ get { return Table.rateOfFire + _ROF; } }
	public float weaponCritical	{ get { return Table.critical + _CRI; } }
	public float weaponAMMO		{ get { return Table.ammoCap + _AMMO; } }

	WeaponTable.sData Table { get { return CSVLoader<WeaponTable>.instance.GetData()[_weaponID]; } }
}
