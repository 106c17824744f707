/*
 * Summons _nCount dog NPCs near the character. Running places a pooled effect on the character.
 * After 0.1 s it places a second effect at a random point within ±3 units on X and Z. After a
 * further 1.2 s it spawns the dogs around that point. Each dog gets the skill's duration as its
 * _LifeTime and _nAmount as its _perAttack value.
 */
using UnityEngine;
using System.Collections;

public class Skill_Survivalist : SkillObject {

	// Use this for initialization

	void	Awake(){
		_uID = 501;
		InitData();
	}

	new void Start () {
		base.Start();
	}

	public override void 		RunSkill(){
		base.RunSkill();
		StartCoroutine("Running");
	}

	IEnumerator	Running(){
		GameObject effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_hunter");
		effectClon.transform.position = Vector3.zero;
		effectClon.transform.parent = _gameObject.transform;
		effectClon.transform.localPosition = Vector3.zero;
		
		yield return new WaitForSeconds(0.1f);

		float temp_X = Random.Range( -3f, 3f);
		float temp_Z = Random.Range( -3f, 3f);
		Vector3 temp_vec = new Vector3( _gameObject.transform.position.x + temp_X , _gameObject.transform.position.y , _gameObject.transform.position.z + temp_Z);

		GameObject JailClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_summon_dogs");
		JailClon.transform.position = temp_vec;
		JailClon.transform.rotation = Quaternion.identity;
		
		yield return new WaitForSeconds(1.2f);

		// If _nCount is zero or negative, no dogs spawn. Each dog appears within ±1 unit of the
		// summon point on X and Z and faces the character's direction.
		for(int i = 0 ; i  < _nCount ; ++i)
		{
			Vector3 temp_vec_ = temp_vec;
			
			float temp_x = Random.Range( -1f, 1f);
			float temp_z = Random.Range( -1f, 1f);
			
			
			temp_vec_.x += temp_x;
			temp_vec_.z += temp_z;
			
			GameObject dogClon = Resources.Load( "Prefab/npc/s_dog" ) as GameObject;
			GameObject HunterDog = Instantiate( dogClon, temp_vec_, _gameObject.transform.rotation) as GameObject;
			HunterDog.GetComponent<HunterDogController>()._LifeTime = _fDurationTime;
			HunterDog.GetComponent<HunterDogController>()._perAttack = _nAmount;
		}

		yield return new WaitForSeconds(3f);
		
		yield return null;
	}
}
