/*
 * Triggers the skill animation and spawns a ring of _nCount ghost effects around the character.
 * RunSkill sets the running timer and starts Skill. Update only counts that timer down and zeroes
 * it if the character dies. Each ghost's attack comes from the sibling sword weapon's attack,
 * taken as a percentage given by _nAmount.
 */
using UnityEngine;
using System.Collections;

public class Skill_Sword : SkillObject {



	/// <summary>
	/// Set to true from the animation trigger until 1.2 s after the ghosts spawn.
	/// </summary>
	private bool _isRunning;

	void	Awake(){
		_uID = 361;
		InitData();

	}

	void Update(){
		if(_runningTime > 0.0f)
		{
			_runningTime -= Time.deltaTime;
			if(_gameObject.GetComponent<CharController>().IsDead())
			{
				_runningTime = 0.0f;
			}
			
		}
	}
	

	
	public override void 		RunSkill(){
		base.RunSkill();
		_runningTime = _fDurationTime;
		StartCoroutine( Skill() );
	}
	
	IEnumerator	Skill(){
		Animator ani = _gameObject.GetComponent<Animator>();
		
		// Without an Animator the skill spawns nothing; only the timer runs.
		if (ani)
		{
			_isRunning = true;
			// SKILL is set to true for a single frame and then cleared, so the Animator sees it as
			// a one-shot trigger.
			ani.SetBool("SKILL", true);
			yield return null;
			ani.SetBool("SKILL", false);

			//skill eff
			GameObject fire = Resources.Load("Prefab/fx/eff_skill_MartialArtist") as GameObject;
			GameObject fireClon = Instantiate( fire, _gameObject.transform.position, _gameObject.transform.rotation ) as GameObject;
			fireClon.transform.parent = _gameObject.transform;
			
			GameObject grinderPos = new GameObject();
			grinderPos.transform.localPosition = _gameObject.transform.position + new Vector3(0, 1.0f, 0);
			grinderPos.transform.localRotation = _gameObject.transform.rotation;
			
			// The ghosts are spaced evenly around the circle. With _nCount 4 the step is 90
			// degrees, giving ghosts at 0, 90, 180 and 270 degrees from the character's rotation,
			// one metre above its position.
			float rotateAngle = 360.0f / _nCount;
			
			for(int i = 0 ; i  < _nCount ; ++i)
			{
				GameObject grinder = Resources.Load( GetGhotLevelPrefabName() ) as GameObject;
				
				GameObject grinderObj = Instantiate( grinder, grinderPos.transform.position, grinderPos.transform.rotation) as GameObject;
				
				GameObject temp_parent = base.gameObject.transform.parent.gameObject;
				// The sword is found as a child named "sword(Clone)" under this object's parent.
				GameObject temp_weapon = temp_parent.transform.FindChild("sword(Clone)").gameObject;
				
				GameObject temp_ego = grinderObj.transform.FindChild("alter_ego").gameObject;
				// The value is a percentage of the sword's attack. For example, a sword attack of
				// 50 with _nAmount 120 gives 50 × 120 × 0.01 = 60 for each ghost.
				temp_ego.GetComponent<Artist_ghostEffect>()._attack = temp_weapon.GetComponent<Sword>().GetAttack() * _nAmount * 0.01f;
				
				
				grinderPos.transform.Rotate( Vector3.up, rotateAngle);
			}
			

			yield return new WaitForSeconds(1.2f);
			
			_isRunning = false;
			
		}
		
		yield break;
	}
	
	
	string GetGhotLevelPrefabName()
	{
		string temp_prefab = string.Empty;
		
		
		// The integer Random.Range excludes its upper bound, so the level suffix is 1, 2 or 3.
		int temp_random = Random.Range(1, 4);
		
		temp_prefab = "Prefab/fx/eff_skill_MartialArtist_ghost_level" + temp_random.ToString();
		
		return temp_prefab;
	}
}
