/*
 * Runs an electric field for 7 seconds. Shot attaches one effect to the character and places a
 * lightning effect one unit below it. Every 0.5 s, Shot then slows and damages each NPC-tagged
 * object within _AttackRange of the lightning effect on the XZ plane. StopShot starts in the same
 * frame as Shot. After 7 s it clears _IsSkil, which ends Shot's loop, and it removes the slow
 * keyed to effectClon from every NPC. Both coroutines share effectClon, so Shot's last assignment
 * decides which effect the slow is tied to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_Tesla : SkillObject
{
	bool			_IsSkil;
	/// <summary>
	/// After Shot's second assignment this holds the lightning effect. It is the key passed to
	/// SetSlowCondition and ClearSlowCondition, and it is set to null once the slows are cleared.
	/// </summary>
	GameObject		effectClon;
	
	float			_Attack;
	float			_AttackRange = 3.0f;

	void	Awake(){
		_uID = 421;
		InitData();
	}

	new void Start () {
		base.Start();
	}
	
	public override void 		RunSkill(){
		base.RunSkill();

		_IsSkil = true;
		StartCoroutine( Shot() );
		StartCoroutine( StopShot() );
	}
	
	IEnumerator	StopShot()
	{
		yield return null;
		
		yield return new WaitForSeconds( 7.0f );
		
		_IsSkil = false;
		
		GameObject[] _npc = GameObject.FindGameObjectsWithTag("NPC");
		
		foreach(GameObject tar in _npc)
		{
			if(tar != null)
			{
				CharController _cont = tar.GetComponent<CharController>();
				if(_cont)
				{
					_cont.ClearSlowCondition( effectClon );
				}
			}
		}
		
		effectClon = null;
	}
	IEnumerator	Shot()
	{
		yield return null;
		
		effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_electrician");
		
		Vector3 kPos = effectClon.transform.position;
		Quaternion kRot = effectClon.transform.rotation;
		
		effectClon.transform.parent = _gameObject.transform;
		effectClon.transform.localPosition = kPos;
		effectClon.transform.localRotation = kRot;
		
		effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_electrician_lightning_new");
		effectClon.transform.position = base.transform.position + new Vector3( 0 , -1 , 0);
		effectClon.transform.rotation = base.transform.rotation;
		
		GameObject temp_parent = base.gameObject.transform.parent.gameObject;
		GameObject temp_weapon = temp_parent.transform.FindChild("nail_gun(Clone)").gameObject;
		// Damage per tick is a percentage of the nail gun's attack. For example, an attack of 30
		// with _nAmount 200 gives 30 × 200 × 0.01 = 60.
		_Attack = temp_weapon.GetComponent<NailGun>().GetAttack() * _nAmount * 0.01f;


		while( _IsSkil )
		{
			GameObject[] _npc = GameObject.FindGameObjectsWithTag("NPC");
			
			foreach(GameObject tar in _npc)
			{
				CharController _cont = tar.GetComponent<CharController>();
				
				// NPCs whose AI reports that they cannot be damaged are skipped.
				if(_cont && _cont.ai && !_cont.ai.isDamageable())
					continue;
				
				// Height is ignored and only X and Z are compared. An NPC 2 units away
				// horizontally is in range at any elevation.
				float fTempDist = Vector2.Distance( new Vector2(tar.transform.position.x, tar.transform.position.z) ,
				                                   new Vector2(effectClon.transform.position.x, effectClon.transform.position.z) );
				
				if( fTempDist <= _AttackRange && _IsSkil)
				{
					_cont.SetSlowCondition( effectClon , _AttackRange , 0.5f );
					_cont.Hit( _Attack , 0 ,false );
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
