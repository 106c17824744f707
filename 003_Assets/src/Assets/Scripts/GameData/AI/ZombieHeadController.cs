/*
 * Makes the head-piece zombie a one-shot exploder. AttackMode spawns the explosion effect and
 * destroys the object at once, Dead does the same after one frame, and RunDisappear does nothing.
 * Any Player- or OPC-tagged collider that enters its trigger takes damage read from the damage
 * table.
 */
using System.Collections;
using UnityEngine;

/// 머리 조각 형
public class ZombieHeadController : NPCController
{
	#region COMPONENTS
	bool _critical = false;
	int _damage = 9;
	#endregion

	#region INIT
	protected void Awake()
	{
		_nID = 165;
		base.Awake();
	}
	#endregion

	#region BASIC ACTION

	public override IEnumerator RunDisappear()
	{
		yield return null;
	}

	public override IEnumerator Dead()
	{
		GameObject effect = Resources.Load("Prefab/fx/eff_Zombie_head_explosion") as GameObject;
		GameObject effectClon = Instantiate(effect, _transform.localPosition, Quaternion.identity) as GameObject;

		yield return null;

		_navMesh.enabled = false;
		_controller.enabled = false;


		Destroy(gameObject);

	}

	public override IEnumerator AttackMode()
	{
		_navMesh.enabled = false;
		_navMesh.enabled = true;

		_attack_pattern = 1;

		GameObject effect = Resources.Load("Prefab/fx/eff_Zombie_head_explosion") as GameObject;
		GameObject effectClon = Instantiate(effect, _transform.localPosition, Quaternion.identity) as GameObject;

		Destroy(gameObject);

		yield break;
	}
	#endregion

	private void OnTriggerEnter(Collider col)
	{

		// Damage is reloaded from table entry 23 on every trigger entry, replacing the default of
		// 9, and the hit is never critical.
		_damage = CSVLoader<ZombieDamageTable>.instance.GetData()[23].damage_1;
		if (col.CompareTag("Player") || col.CompareTag("OPC"))
		{

			col.gameObject.GetComponent<PlayerController>().Hit(_damage, 0, _critical);
		}
	}
}
