using UnityEngine;

// 화염방사기 불덩이: 앞으로 날아가다 닿은 좀비와 부서지는 장애물을 태우고 꺼진다. 수명이 다해도 꺼진다
public class FireBomb : MonoBehaviour {
	float _damege = 10f;
	bool _critical;
	float _lifeTime = 0.45f;
	float _spawnTime;
	public float _speed = 10f;
	public float _range = 1.5f;

	public void SetDamege(float fValue, bool bCritical) {
		_damege = fValue;
		_critical = bCritical;
	}

	public void SetLifeTime(float fTime) {
		_lifeTime = fTime;
	}

	void OnEnable() {
		_spawnTime = Time.time;
	}

	void Update() {
		transform.position += transform.forward * _speed * Time.deltaTime;
		if (AttackEffect.HitNPCs(transform.position, _range, _damege, _critical) > 0 || Time.time > _spawnTime + _lifeTime)
			gameObject.SetActive(false);
	}
}
