/*
 * Plays a soldier effect on the owner, then drops _nCount bombs, 1.2 s apart, from 35 units above
 * random points within 30 units of the owner. Each bomb targets the owner's position at spawn time
 * and deals the GrenadeLauncher attack scaled by _nAmount percent.
 */
using UnityEngine;
using System.Collections;

public class Skill_DBAmmo : SkillObject
{
	// Use this for initialization
	void Start () 
	{
		base.Start();
	}
	
	void Awake()
	{
		_uID 	= 381;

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
		
		GameObject effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_soldier");
		effectClon.transform.position = Vector3.zero;
		effectClon.transform.parent = _gameObject.transform;
		effectClon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		
		yield return new WaitForSeconds(0.1f);
		
		for(int i=0; i<_nCount; i++)
		{
			GameObject Cannon_Clon = Resources.Load("Prefab/fx/eff_skill_bomb_new") as GameObject;
			float temp_x = UnityEngine.Random.Range(-30f,30f);
			float temp_z = UnityEngine.Random.Range(-30f,30f);
			// Offsets are uniform in [-30, 30] on x and z; e.g. an owner at (5, 0, 5) with offsets
			// (10, -20) spawns a bomb at (15, 35, -15).
			Vector3 temp_vec = new Vector3(_gameObject.transform.position.x+temp_x,_gameObject.transform.position.y+35f,_gameObject.transform.position.z+temp_z);
			GameObject Cannon = Object.Instantiate(Cannon_Clon, temp_vec, Quaternion.identity) as GameObject;
			
			Cannon.GetComponent<CannonBombEffect>()._Targetpos = _gameObject.transform.position;

			GameObject temp_parent = base.gameObject.transform.parent.gameObject;
			// Requires a sibling named exactly GrenadeLauncher(Clone) under this object's parent.
			GameObject temp_weapon = temp_parent.transform.FindChild("GrenadeLauncher(Clone)").gameObject;
			Cannon.GetComponent<CannonBombEffect>()._Attack = temp_weapon.GetComponent<GrenadeLauncher>().GetAttack() * _nAmount * 0.01f;
			
			yield return new WaitForSeconds(1.2f);
		}
		
		yield return new WaitForSeconds(3.0f);
		
		yield return null;
	}
}
