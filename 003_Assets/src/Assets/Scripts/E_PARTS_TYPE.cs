// 부품 목록 종류 = PartsTable.type (무기 슬롯), NONE = 무기 목록
public enum E_PARTS_TYPE
{
	E_PARTS_NONE = -1,
	E_PARTS_SCOPE = 0,		// 사거리
	E_PARTS_BARREL = 1,		// 공격력
	E_PARTS_MUZZLE = 2,		// 치명타
	E_PARTS_MAGAZINE = 3,	// 탄창
}
