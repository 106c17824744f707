/*
 * Casts a mechanic effect above the owner, then spawns _nCount fire pillars at the owner's current
 * position, 1.2 s apart. Each pillar's burn_ground damage is the FrameThrower attack scaled by
 * _nAmount percent.
 */
using UnityEngine;
using System.Collections;

public class Skill_BBQ : SkillObject
{
	// Use this for initialization
	void Start () 
	{
		base.Start();
	}
	
	void Awake()
	{
		_uID 	= 401;

		InitData();
	}
	
	public override void RunSkill()
	{
		base.RunSkill();
		StartCoroutine("Running");
	}
	
	IEnumerator Running()
	{
		_type = 0;
		
		GameObject effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_mechanic_new");
		effectClon.transform.position = Vector3.zero;
		effectClon.transform.parent = _gameObject.transform;
		effectClon.transform.localPosition = new Vector3(0.0f, 2.84f, 0.0f);
		
		yield return new WaitForSeconds(0.1f);

		for(int i=0; i<_nCount; i++)
		{
			GameObject FirePillar_Clon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_pillar_of_fire");
			
			FirePillar_Clon.transform.position = _gameObject.transform.position;
			FirePillar_Clon.transform.rotation = Quaternion.Euler(-90.0f, 0.0f, 0.0f);

			// The FrameThrower is expected on the grandparent of this skill object; any other
			// hierarchy makes the damage lookup fail.
			GameObject temp_weapon = gameObject.transform.parent.gameObject.transform.gameObject;
			temp_weapon = temp_weapon.transform.parent.gameObject;

			// Example: attack 40 and _nAmount 150 give 40 * 150 * 0.01 = 60.
			FirePillar_Clon.transform.FindChild("burn_ground").GetComponent<EndureEffect>()._attack = 
				temp_weapon.GetComponent<FrameThrower>().GetAttack() * _nAmount * 0.01f;
			
			yield return new WaitForSeconds(1.2f);
		}

		yield return new WaitForSeconds(3.0f);

		yield return null;
	}
}
