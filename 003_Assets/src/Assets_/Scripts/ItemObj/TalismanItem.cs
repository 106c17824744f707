using UnityEngine;

public class TalismanItem : ItemObject {

	/// <summary>
	/// 탤리스만 고유 ID
	/// </summary>
	public int _talismanID;
	/// <summary>
	/// 추가 내구도
	/// </summary>
	public int _hp;
	/// <summary>
	/// 추가 공격력
	/// </summary>
	public int _att;
	/// <summary>
	/// 추가 방어력
	/// </summary>
	public int _def;
	/// <summary>
	/// 추가 민첩성
	/// </summary>
	public int _agi;
	/// <summary>
	/// 추가 크리티칼 비율
	/// </summary>
	public int _cri;
	/// <summary>
	/// 탤리스만 유지 시간 (현재 적용x)
	/// </summary>
	public int _duration;
	/// <summary>
	/// 재사용 대기시간 (복구 시간)
	/// </summary>
	public int _coolTime;
	/// <summary>
	/// 추가 회복 수치
	/// </summary>
	public int _heal;
	/// <summary>
	/// 탤리스만 색상 ex)red or blue or green
	/// </summary>
	public int _color;
	/// <summary>
	/// 탤리스만 Level
	/// </summary>
	public int _level;
	/// <summary>
	/// 탤리스만 특수 기능 opt 횟수
	/// </summary>
	public int _optionLevel;

	// Use this for initialization
	public TalismanItem()
	{
		_talismanID = 0;
		_useUID = 0;
		_hp = 0;
		_att = 0;
		_def = 0;
		_agi = 0;
		_cri = 0;
		_duration = 0;
		_coolTime = 0;
		_heal = 0;
		_color = 0;
		_level = 0;
		_optionLevel = 1;
		_eType = E_ITEM_TYPE.E_ITEM_TALISMAN;
	}
}
