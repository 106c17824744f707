using UnityEngine;

public class SkillObject : MonoBehaviour
{
	// 스킬타입
	public enum E_SKILL_TYPE {
		E_TYPE_NONE = 0,
		E_ATTACK,
		E_HEAL
	}
	
	public int _type = (int)E_SKILL_TYPE.E_TYPE_NONE;	// 스킬 타입
	public int _weaponType;								// 무기 타입
	public float _runningTime;							// 현재 스킬 진행 시간
	public float _attackDist;							// 공격 거리
	public float _attackRange;							// 공격 범위
	public GameObject _gameObject;						// 오브젝트

	// 스킬 방향
	public enum E_SKILL_DIR {
		E_DIR_NONE = 0,									// 스킬 방향이 없는 타입
		E_ROUND = 1,									// 범위 공격
		E_FORWARD = 2									// 전방 공격
	}

	protected int _uID;									// Index
	
	// CSV Data
	protected int _nCharID;		// Char ID
	protected int _nMount;		// 공격 위치
	public int _dir;			// 스킬 방향
	protected int _nNameID;		// 이름 Index
	protected int _nLevel;		// 스킬 레벨
	public bool _movement;		// 시전 중 움직일 수 있는 스킬인지 체크
	public float _fDurationTime;	// 스킬 지속 시간 , 초 
	public float _fCoolTime;		// 스킬 쿨타임, 초 
													
	protected int _nDescID;							// 설명 Index
	protected int _nAmount;		// 공격력/회복량
	protected int _nCount;		// 빈도수

	public AudioClip _RunSound;
	public float 	 _SoundVolume = 1.0f;

	protected void Start()
	{
		_runningTime = 0.0f;
	}
	
	protected void InitData()
	{
		_nCharID 		= CSVLoader<SkillTable>.instance.GetData()[_uID].charID;
		_nMount 		= CSVLoader<SkillTable>.instance.GetData()[_uID].equipPos;
		_dir 			= CSVLoader<SkillTable>.instance.GetData()[_uID].attackDir;

		_nNameID 		= CSVLoader<SkillTable>.instance.GetData()[_uID].nameID;
		_nLevel 		= CSVLoader<SkillTable>.instance.GetData()[_uID].level;
		_attackDist 	= CSVLoader<SkillTable>.instance.GetData()[_uID].range;
		_attackRange 	= CSVLoader<SkillTable>.instance.GetData()[_uID].angle;

		_movement 		= CSVLoader<SkillTable>.instance.GetData()[_uID].movement;
		_fDurationTime 	= CSVLoader<SkillTable>.instance.GetData()[_uID].durationTime;
		_fCoolTime 		= CSVLoader<SkillTable>.instance.GetData()[_uID].coolTime;

		_nDescID 		= CSVLoader<SkillTable>.instance.GetData()[_uID].descID;
		_nAmount 		= CSVLoader<SkillTable>.instance.GetData()[_uID].amount;
		_nCount 		= CSVLoader<SkillTable>.instance.GetData()[_uID].count;
	}

	public int uID { 
		get { return _uID; } 
		set { 
			_uID = value; 
			InitData(); 
			}
	}

	public int GetWeaponType()
	{
		return _weaponType;
	}

	public int GetSkillDir()
	{
		return _dir;
	}

	public virtual void RunSkill()
	{
		if(_RunSound!=null)
		{
			MonoSingleton<SoundMGR>.instance.PlayEFM(_RunSound,_gameObject.transform.position,_SoundVolume);
		}
	}
	public virtual void Attack() { }
	public virtual void StopAttack() { }
}
