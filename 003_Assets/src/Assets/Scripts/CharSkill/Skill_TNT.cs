/*
 * Throws a TNT object while the character is briefly immune to damage. RunSkill sets a fixed 1.5 s
 * running timer and starts Running. Update counts the timer down, clamps it at zero and zeroes it
 * if the character dies. Running sets NoDamege and hides the main weapon, then waits for the
 * animator to reach a SKILL-tagged state. It spawns the TNT 0.6 s later. After another 0.9 s it
 * shows the weapon again and clears NoDamege.
 */
using UnityEngine;
using System.Collections;

public class Skill_TNT : SkillObject {
	protected	Animator			_animator;
	
	// Use this for initialization
	new void Start () {
		base.Start();
		_animator = _gameObject.GetComponent<Animator>();
	}
	
	void	Awake(){
		_uID = 521;
		InitData();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(_runningTime > 0.0f)
		{
			_runningTime -= Time.deltaTime;
			if(_gameObject.GetComponent<CharController>().IsDead())
			{
				_runningTime = 0.0f;
			}
			
			if(_runningTime < 0.0f)
			{
				_runningTime = 0.0f;
			}
		}
	}
	
	public override void 		RunSkill(){
		base.RunSkill();
		_runningTime = 1.5f;
		StartCoroutine("Running");
	}
	
	IEnumerator	Running()
	{
		// If the character is already dead, the whole skill is skipped, so neither the weapon nor
		// NoDamege is changed.
		if ( _gameObject.GetComponent<CharController>().IsDead() )
		{
			yield break;
		}
		
		GameObject effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_skill_robber");
		effectClon.transform.position = Vector3.zero;
		effectClon.transform.parent = _gameObject.transform;
		
		_gameObject.GetComponent<PlayerController>().NoDamege = true;
		
		_gameObject.GetComponent<AttackAnimation>().GetMainWeapon().gameObject.SetActive(false);
		
		if (_animator) {
			_animator.SetBool( "SKILL" , true);
			// Waits one frame at a time until layer 0 enters a state tagged SKILL. The weapon
			// stays hidden and NoDamege stays set until this wait ends.
			while ( !_animator.GetCurrentAnimatorStateInfo(0).IsTag("SKILL"))
			{
				yield return null;
			}
			
			_animator.SetBool( "SKILL" , false);
		}
		
		// The main weapon's transform is taken as the hand position. The TNT uses its X and Z but
		// the character's own Y.
		Transform kHandPos = _gameObject.GetComponent<AttackAnimation>().GetMainWeapon().transform;
		yield return new WaitForSeconds(0.6f);
		
		GameObject tntClon = Resources.Load( "Prefab/weapon/TNT" ) as GameObject;
		
		GameObject tnt = Instantiate( tntClon, new Vector3( kHandPos.position.x ,
		                                                    _gameObject.transform.position.y,
		                                                    kHandPos.position.z ),
		                             	_gameObject.transform.rotation) as GameObject;
		
		GameObject temp_parent = base.gameObject.transform.parent.gameObject;
		GameObject temp_weapon = temp_parent.transform.FindChild("old_smg(Clone)").gameObject;
		
		// The value is a percentage of the sibling old_smg weapon's attack. For example, an attack
		// of 40 with _nAmount 150 gives 40 × 150 × 0.01 = 60.
		tnt.GetComponent<TNTObject>()._Attack = temp_weapon.GetComponent<Oldsmg>().GetAttack() * _nAmount * 0.01f;
		
		yield return new WaitForSeconds(0.9f);
		
		_gameObject.GetComponent<AttackAnimation>().GetMainWeapon().gameObject.SetActive(true);
		
		_gameObject.GetComponent<PlayerController>().NoDamege = false;
		
		yield break;
	}
}
