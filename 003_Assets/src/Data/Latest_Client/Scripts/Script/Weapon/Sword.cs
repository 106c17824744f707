using UnityEngine;

// 무술가 검: 애니메이션 타격 이벤트 때 앞쪽 부채꼴 안의 좀비와 부서지는 장애물을 벤다
public class Sword : WeaponObject
{
	public float AttackDgree = 60f;

	void Awake()
	{
		_uID = 206;
		InitData();
	}

	public override void EventAttack(int n)
	{
		if (_player == null) return;
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NPC"))
		{
			NPCController npc = obj.GetComponent<NPCController>();
			if (obj.activeSelf && npc != null && !npc.IsDead() && Vector3.Distance(obj.transform.position, _player.transform.position) < GetRange()
				&& GetSectorInObject(_player.transform.forward, _player.transform.position, obj.transform.position, AttackDgree))
			{
				npc.Hit(GetAttack(), 0f, IsCritical());
				Zombie.fxInstantiate("Prefab/fx/eff_blade_attacked", obj.transform.position, obj.transform.rotation, obj.transform);
			}
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Breakable_Obstacle"))
		{
			ProbController prob = obj.GetComponent<ProbController>();
			if (obj.activeSelf && prob != null && !prob.IsBroken() && Vector3.Distance(obj.transform.position, _player.transform.position) < GetRange())
				prob.Hit(GetAttack(), 0f, IsCritical());
		}
	}
}
