// 서버 오브젝트 종류 (ObjectInfo 타입)
public enum E_NORDEREN_OBJECT_TYPE
{
	E_OBJECT_WEAPON = 2,
	E_OBJECT_PARTS = 4,
	E_OBJECT_TALISMAN = 5,
}
