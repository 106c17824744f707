using UnityEngine;
using System.Collections.Generic;

// 화염방사기 불덩이: 앞으로 날아가며 닿은 좀비를 한 번씩 태우고, 수명이 다하면 꺼진다
public class FireBomb : MonoBehaviour
{
	float _damege = 10f;
	bool _critical;
	float _lifeTime = 0.45f;
	float _spawnTime;
	public float _speed = 10f;
	public float _range = 1.5f;
	readonly List<GameObject> _hits = new List<GameObject>();

	public void SetDamege(float fValue, bool bCritical)
	{
		_damege = fValue;
		_critical = bCritical;
	}

	public void SetLifeTime(float fTime)
	{
		_lifeTime = fTime;
	}

	void OnEnable()
	{
		_spawnTime = Time.time;
		_hits.Clear();
	}

	void Update()
	{
		transform.position += transform.forward * _speed * Time.deltaTime;
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NPC"))
		{
			NPCController npc = obj.GetComponent<NPCController>();
			if (npc == null || !obj.activeSelf || _hits.Contains(obj) || npc.IsDead() || Vector3.Distance(obj.transform.position, transform.position) > _range)
				continue;
			_hits.Add(obj);
			npc.Hit(_damege, 0f, _critical);
		}
		if (Time.time > _spawnTime + _lifeTime)
			gameObject.SetActive(false);
	}
}
