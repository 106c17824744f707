/*
 * Casts a chef effect, pulses the SKILL animator flag for one frame, then spawns _nCount sawtooth
 * disks fanned evenly around a point one unit above the owner. Each disk's damage is the
 * PizzaCutter attack scaled by _nAmount percent. Update only counts the duration down and forces
 * it to zero if the owner dies.
 */
using UnityEngine;
using System.Collections;

public class Skill_Grinder : SkillObject
{
	void Awake()
	{
		_uID 	= 341;

		InitData();
	}
	// Use this for initialization
	void Start () 
	{
		base.Start();
	}
	
	// Update is called once per frame
	
	void Update () 
	{
		if(_runningTime > 0)
		{
			
			_runningTime -= Time.deltaTime;
			if(_gameObject.GetComponent<CharController>().IsDead() == true)
			{
				_runningTime = 0.0f;
			}
			if(_runningTime <= 0.0f)
			{
				_runningTime = 0.0f;
				
				
				
			}
		}
		
	}
	
	
	public override void RunSkill()
	{
		base.RunSkill();
		StartCoroutine(Shot());	
	}
	IEnumerator Shot()
	{
		// Coroutines run to their first yield immediately, so the countdown starts in the same
		// frame as RunSkill.
		_runningTime = _fDurationTime;
		
		Vector3 kPos = _gameObject.transform.position;
		Quaternion kRot = _gameObject.transform.rotation;
		
		GameObject effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("eff_skill_chef", kPos, kRot);
		
		if(effectClon == null)
		{
			effectClon = Resources.Load("Prefab/fx/eff_skill_chef") as GameObject;
			effectClon = (GameObject)MonoBehaviour.Instantiate(effectClon, kPos, kRot);
		}

		effectClon.transform.parent = _gameObject.transform;
    
		_gameObject.GetComponent<PlayerController>().animator.SetBool("SKILL", true);

		// Waiting one frame lets the animator see SKILL as true before it is reset.
		yield return null;

		_gameObject.GetComponent<PlayerController>().animator.SetBool("SKILL", false);

		GameObject grinderPos = new GameObject();		
		grinderPos.transform.localPosition = _gameObject.transform.position + new Vector3(0,1.0f,0);
		grinderPos.transform.localRotation = _gameObject.transform.rotation;

		// Spacing is even: _nCount 4 gives 90 degrees between disks; with _nCount 0 the division
		// gives infinity, but the loop then spawns nothing.
		float rotateAngle = 360.0f/_nCount;
		GameObject grinder = Resources.Load("Prefab/fx/eff_skill_chef_sawtooth") as GameObject;
		GameObject grinderObj = null;
		
		for(int i=0; i<_nCount; i++)
		{
			grinderObj = (GameObject)MonoBehaviour.Instantiate(grinder, grinderPos.transform.position, grinderPos.transform.rotation);
			GameObject temp_obj = grinderObj.transform.FindChild("sawtoothdisk").gameObject;
			
			GameObject temp_parent = base.gameObject.transform.parent.gameObject;
			GameObject temp_weapon = temp_parent.transform.FindChild("pizzacutter(Clone)").gameObject;
			temp_obj.GetComponent<AttackEffect>().attack = temp_weapon.GetComponent<PizzaCutter>().GetAttack() * _nAmount * 0.01f;
			
			// Rotating the shared pivot sets the next disk's starting rotation; the pivot is
			// destroyed after the loop.
			grinderPos.transform.Rotate(Vector3.up, rotateAngle);
		}
		
		GameObject.Destroy(grinderPos);
	}
}
