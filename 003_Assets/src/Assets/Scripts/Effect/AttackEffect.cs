using UnityEngine;
using System.Collections;

// 범위 공격 이펙트: 켜지면 attackRange 안을 친다. duringTime 동안 1초마다 다시 친다.
// NPC_WEAPON 레이어면 분대원(Player, OPC)을, 아니면 좀비(NPC)를 친다 (BulletScript 와 같은 구분)
public class AttackEffect : MonoBehaviour
{
	public float attack;
	public float attackRange = 2.0f;
	public bool critical;
	public float duringTime;
	public float tickTime = 1.0f;

	void OnEnable()
	{
		StartCoroutine(Run());
	}

	IEnumerator Run()
	{
		yield return null;	// 만든 쪽이 값을 넣은 뒤에 친다
		float time = duringTime;
		while (true)
		{
			if (gameObject.layer == LayerMask.NameToLayer("NPC_WEAPON"))
				HitSquads(transform.position, attackRange, attack, critical);
			else
				HitNPCs(transform.position, attackRange, attack, critical);
			time -= tickTime;
			if (time <= 0.0f) yield break;
			yield return new WaitForSeconds(tickTime);
		}
	}

	static bool InRange(GameObject obj, Vector3 pos, float range)
	{
		return obj.activeSelf && Vector2.Distance(new Vector2(obj.transform.position.x, obj.transform.position.z), new Vector2(pos.x, pos.z)) <= range;
	}

	// 범위 안의 살아 있는 좀비와 부서지는 장애물을 친다. 맞은 수를 돌려준다
	public static int HitNPCs(Vector3 pos, float range, float damage, bool bCritical)
	{
		int count = 0;
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("NPC"))
		{
			NPCController npc = obj.GetComponent<NPCController>();
			if (npc != null && InRange(obj, pos, range) && npc.controller.enabled && !npc.IsDead() && npc.Hit(damage, 0.0f, bCritical))
				count++;
		}
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Breakable_Obstacle"))
		{
			ProbController prob = obj.GetComponent<ProbController>();
			if (prob != null && InRange(obj, pos, range) && prob.Hit(damage, 0.0f, bCritical))
				count++;
		}
		return count;
	}

	public static int HitSquads(Vector3 pos, float range, float damage, bool bCritical)
	{
		int count = 0;
		foreach (string tag in new string[] { "Player", "OPC" })
			foreach (GameObject obj in GameObject.FindGameObjectsWithTag(tag))
			{
				CharController cc = obj.GetComponent<CharController>();
				if (cc != null && InRange(obj, pos, range) && cc.ai && cc.ai.isDamageable() && cc.Hit(damage, 0.0f, bCritical))
					count++;
			}
		return count;
	}
}
