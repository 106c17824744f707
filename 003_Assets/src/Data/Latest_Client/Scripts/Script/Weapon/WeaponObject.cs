/*
 * Base weapon behaviour. InitData fills range, damage, critical chance and magazine size from the
 * WeaponTable row for _uID, then adds the options of the equipped item. GetAttack and IsCritical
 * roll per hit and add the owner's stats. Attack counts shots and raises the reload flag, while
 * subclasses do the actual firing. UpdateParts shows the part models according to _partsLevel.
 */
using UnityEngine;
using System.Collections;

// 무기 공통: WeaponTable 능력치 + 장착 아이템 옵션, 탄창, 부품 표시. 발사는 하위 클래스가 한다
public class WeaponObject : MonoBehaviour
{
	protected int _uID;					// WeaponTable 키
	public int weaponUID = -1;			// 장착 아이템 UID (-1 = 기본 무기)
	public bool _initData = true;		// false 면 로비 미리보기 (탄환을 만들지 않는다)
	public int[] _partsLevel = new int[4] { 1, 1, 1, 1 };	// 부품 표시 0 숨김, 1 기본, 2 업그레이드

	public int _weaponType;
	public Transform _firePos;
	public GameObject _bullet;
	public int _bulletCount = 10;
	public int bulletEffect;				// 특수탄 (E_GAMEITEM_TYPE)
	public AudioClip _attackSound;
	public float _SoundVolume = 1.0f;
	public float reloadTime = 1.0f;
	public bool _IsSkill = false;
	public CharController _player;

	protected GameObject[] _bulletObjects;
	protected int _bulletIndex;
	protected int _nFireCount;
	protected int _nAMMO = 1;
	protected bool _bisReload;
	protected float _fRange;
	protected int _nMount;
	protected int _nAttackMin, _nAttackMax;
	protected float _fCritical;

	protected void InitData()
	{
		// Subclasses must set _uID before calling this, as Sword does in Awake. A key that is not
		// in the table throws.
		WeaponTable.sData data = CSVLoader<WeaponTable>.instance.GetData()[_uID];
		_nMount = data.equipPos;
		_nAttackMin = data.damege_min;
		_nAttackMax = data.damege_max;
		_fRange = data.range;
		_fCritical = data.critical;
		_nAMMO = data.ammoCap;

		WeaponItem item = GetItem();
		if (item != null)
		{
			// Item options are floats truncated to int, so _ATT 2.7 adds 2 to both the minimum and
			// maximum damage.
			_nAttackMin += (int)item._ATT;
			_nAttackMax += (int)item._ATT;
			_fRange += item._RANGE;
			_fCritical += item._CRI;
			_nAMMO += (int)item._AMMO;
		}
	}

	WeaponItem GetItem()
	{
		ItemObject item;
		// If no item has weaponUID, or the item is not a WeaponItem, the result is null and only
		// table values are used.
		MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems().TryGetValue(weaponUID, out item);
		return item as WeaponItem;
	}

	// 부품 슬롯 i = i 번째 최상위 WeaponParts. 2 단계는 그 아래 WeaponParts 를 보인다
	public void UpdateParts()
	{
		int slot = 0;
		foreach (WeaponParts part in GetComponentsInChildren<WeaponParts>(true))
		{
			Transform parent = part.transform.parent;
			// Parts nested under another part are upgrade models, so they are skipped when
			// counting slots.
			if (parent != null && parent.GetComponent<WeaponParts>() != null) continue;
			// Slots past the end of _partsLevel default to level 1. Level 0 hides the part. Level
			// 1 shows the part's own renderer. Level 2 hides that renderer and turns on the child
			// upgrade models instead.
			int level = slot < _partsLevel.Length ? _partsLevel[slot] : 1;
			++slot;
			part.gameObject.SetActive(level > 0);
			if (part.renderer) part.renderer.enabled = level == 1;
			foreach (WeaponParts upgrade in part.GetComponentsInChildren<WeaponParts>(true))
				if (upgrade != part) upgrade.gameObject.SetActive(level == 2);
		}
	}

	public int GetAttack()
	{
		// The integer Random.Range excludes its upper bound, hence the +1. With min 10 and max 14
		// the roll is 10 to 14, before the player's attack is added.
		int attack = Random.Range(_nAttackMin, _nAttackMax + 1);
		if (_player != null) attack += _player.GetAttck();
		return attack;
	}

	public bool IsCritical()
	{
		float critical = _fCritical + (_player != null ? _player.GetCritical() : 0.0f);
		// Critical is a percent chance. A total of 15 crits when the roll in [0,100) falls below
		// 15.
		return Random.Range(0.0f, 100.0f) < critical;
	}

	public float GetRange() { return _fRange; }
	public void SetRange(float fRange) { _fRange = fRange; }
	public int GetMount() { return _nMount; }
	public int GetWeaponType() { return _weaponType; }
	public Transform GetFirePos() { return _firePos; }
	public int GetAMMO() { return _nAMMO; }
	public int GetFireCount() { return _nFireCount; }
	public void SetFireCount(int nCount) { _nFireCount = nCount; }
	public bool IsReload() { return _bisReload; }
	public void SetReload(bool bReload) { _bisReload = bReload; }

	protected void PlayAttackSound()
	{
		if (_attackSound)
			MonoSingleton<SoundMGR>.instance.PlayEFM(_attackSound, transform.position, _SoundVolume);
	}

	protected bool GetSectorInObject(Vector3 Myforward, Vector3 MyPos, Vector3 TargetPos, float dgree)
	{
		// A NaN dot product is treated as inside the sector.
		if (float.IsNaN(Vector3.Dot(Myforward, (TargetPos - MyPos).normalized))) return true;
		// dgree is the half-angle, so 45 covers a 90 degree cone around Myforward.
		return Vector3.Angle(Myforward, TargetPos - MyPos) <= dgree;
	}

	// 한 발 = 탄창 하나 소모. 탄창을 다 쓰면 재장전
	public virtual void Attack(Quaternion kDir, float fDist)
	{
		_nFireCount++;
		// With _nAMMO 3, the first two shots leave the count at 1 and 2. The third resets it to 0
		// and sets reload.
		if (_nFireCount >= _nAMMO)
		{
			_nFireCount = 0;
			_bisReload = true;
		}
	}

	public virtual void Attack() { }
	/// <summary>
	/// These overloads all funnel into Attack(kDir, fDist), so overriding that one method covers
	/// them. Attack() with no arguments does not join this chain.
	/// </summary>
	public virtual void Attack(Quaternion kDir, float fDist, int nFireCount) { Attack(kDir, fDist); }
	public virtual void Attack(Quaternion kDir, float fDist, int nFireCount, int nAmount) { Attack(kDir, fDist, nFireCount); }
	public virtual void Attack(Vector3 kPos, Quaternion kDir, float fDist) { Attack(kDir, fDist); }
	public virtual void EventAttack(int n) { }
	public virtual void AttackStart() { }
	public virtual IEnumerator AttackEnd() { yield break; }
	public virtual void ResetBullet() { }
	public virtual void Stop() { }
}
