using UnityEngine;

// 보유 캐릭터 한 명 (UserGameInfo.playerInfo). 호출하는 쪽이 GetPlayer(i)/GetSlot(i)로 직접 고쳐 쓴다.
public class sPlayerInfo : ScriptableObject
{
	// 캐릭터 코드 = CharTable 키
	public enum E_CLASS_CHAR
	{
		E_CHAR_SWAT = 101,
		E_CHAR_CHEF,
		E_CHAR_SOLDIER,
		E_CHAR_POLICE,
		E_CHAR_NURSE,
		E_CHAR_PLUMBER,
		E_CHAR_MECHANIC,
		E_CHAR_MARTIALARTIST,
		E_CHAR_ELECTRICIAN,
		E_CHAR_FIREFIGHT,
		E_CHAR_HUNTER,
		E_CHAR_ROBBER,
	}

	// _state: 0 대기, 1 파견, 2 스쿼드
	public enum E_STATE
	{
		E_STAND = 0,
		E_DISPATCH = 1,
	}

	public int _uid;
	public string _itemID = string.Empty;		// 서버 오브젝트 이름
	public int _charID;				// 0 = 빈 자리
	public int _jobCode;
	public int _level;
	public int _exp;
	public int _state;
	public int _statPoint;
	public int _hpPoint, _attackPoint, _defensePoint, _criticalPoint, _speedPoint;
	public int _hp, _attack, _defence, _critical, _speed;
	public int _skillID, _skillLevel, _passiveID;
	public int _weapon1ID = -1, _weapon2ID = -1, _talismanUID = -1;	// 아이템 UID, -1 = 없음
	public int _bulletUID;			// 장착 탄환 (E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_*)
}
