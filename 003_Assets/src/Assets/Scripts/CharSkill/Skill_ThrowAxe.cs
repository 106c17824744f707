/*
 * A timed character buff. RunSkill starts a countdown and a coroutine that plays the skill
 * animation, spawns an effect on the character, doubles attack, movement and animation speed, and
 * shows the extra effect objects. Update counts down, ending early if the character dies, then
 * SkillEnd restores the saved attack and normal speeds and hides the effects.
 */
using UnityEngine;
using System.Collections;


public class Skill_ThrowAxe : SkillObject {

	
	/// <summary>
	/// Attack before the buff, saved so SkillEnd can restore it; for example 50 becomes 100 during
	/// the skill and returns to 50.
	/// </summary>
	private int _Attack = 0;
	private float _AttackSpd = 0;
	private float _MoveSpd = 0;
	private GameObject[] _SkillEffects;
	
	void	Awake(){
		_uID = 441;
		InitData();
	}

	new void Start () {
		base.Start();
		
		_SkillEffects  = _gameObject.GetComponent<FirefighterSkillEffect>()._SkillEffects;
	}

	void Update () {
		
		if(_runningTime > 0.0f)
		{
			_runningTime -= Time.deltaTime;
			
			if(_gameObject.GetComponent<CharController>().IsDead())
			{
				_runningTime = 0.0f;
			}

			if( _runningTime <= 0.0f )
			{
				SkillEnd();
			}
		}
	}

	public override void 		RunSkill(){
		base.RunSkill();
		_runningTime = _fDurationTime;
		StartCoroutine( Shot() );
	}
	
	IEnumerator	Shot()
	{
		Animator ani = _gameObject.GetComponent<Animator>();
		
		ani.SetBool( "SKILL" , true);
		// Waiting one frame lets the Animator see SKILL as true before it is cleared.
		yield return null;
		ani.SetBool( "SKILL" , false);
		
		Vector3 kPos = _gameObject.transform.position;
		Quaternion kRot = _gameObject.transform.rotation;

		GameObject effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate( "eff_skill_firefighter" , kPos , kRot);
		// If the preload pool returns nothing, the prefab is loaded from Resources instead.
		if( effectClon == null )
		{
			effectClon = Resources.Load("Prefab/fx/eff_skill_firefighter") as GameObject;
			effectClon = Instantiate( effectClon , kPos , kRot ) as GameObject;
		}
		
		effectClon.transform.parent = _gameObject.transform;
		
		_Attack = _gameObject.GetComponent<CharController>().GetAttck();
		_gameObject.GetComponent<CharController>().SetAttck( _Attack * 2 );
		
		_gameObject.GetComponent<CharController>().speedFactor = 2.0f;
		ani.speed = 2.0f;
		
		for(int i = 0 ; i < _SkillEffects.Length ; ++i)
		{
			_SkillEffects[i].SetActive(true);
		}
		
		yield break;
	}
	
	void SkillEnd()
	{
		Animator ani = _gameObject.GetComponent<Animator>();
		
		_gameObject.GetComponent<CharController>().SetAttck( _Attack );
		
		_gameObject.GetComponent<CharController>().speedFactor = 1.0f;
		ani.speed = 1.0f;
		
		for(int i = 0 ; i < _SkillEffects.Length ; ++i)
		{
			if( _SkillEffects[i] != null )
				_SkillEffects[i].SetActive(false);
		}
		
	}
}
