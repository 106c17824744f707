/*
 * Runs an enemy NPC that can block hits with a shield. Hit scales the incoming power for criticals
 * and defense, then rolls a guard chance while the shield is shown. On damage it updates health,
 * shield and helmet visibility and the gauge, and either sends the AI to its dead state or starts
 * a hit reaction. Guard holds the NPC still for a fixed time. Dead and RunDisappear wait for the
 * animator's END-tagged state, fade the meshes through _HideValue, and then deactivate the object,
 * but only Dead records kills and drops items.
 */
using UnityEngine;
using System.Collections;

public class GuardianController : NPCController
{

	//° Hit !!! hit 남 ?̶ skill on/ off !!;ć
	public GameObject _shield;
	public GameObject _helmat;


	/// <summary>
	/// Stays true while the Guard coroutine runs; meanwhile every hit deals zero damage and no new
	/// guard roll is made.
	/// </summary>
	bool _IsGuard = false;
	public int _gauadRate = 50;
	protected void Awake()
	{
		_nID = (int)NPC_SCRIPT.GUARDIAN_ZOMBIE;
		base.Awake();
	}

	/// <summary>
	/// Shield and helmet are shown again on each enable, because Hit hides them and the object is
	/// deactivated rather than destroyed when a death ends.
	/// </summary>
	protected void OnEnable()
	{
		base.OnEnable();

		_shield.SetActive(true);
		_helmat.SetActive(true);
	}

	public override bool Hit(float fPower, float fDelay, bool bCritical)
	{
		bool FLAG;
		FLAG = true;		

		if (IsDead())
			return false;

		float fFinalPower = fPower;

		if( bCritical )
		{
			// A critical hit of power 100 becomes 170, and a defense of 20 then cuts it to 136.
			fFinalPower *= 1.7f;
		}


		// ¹æ¾î·Â·ź ¹®±ś ¹̣ ----------------------------------
		fFinalPower =  fFinalPower - ( fFinalPower * _defenseValue *0.01f);

		if (_IsGuard == false)
		{
			// Range(0,100) on ints yields 0 to 99, so a rate of 50 guards on about half the rolls;
			// the shield must be active, so a hidden shield means no guard.
			_IsGuard =  ( UnityEngine.Random.Range( 0,100 ) < _gauadRate ) && (_shield.activeSelf == FLAG);
						
							
			if( _IsGuard == true )
			{
				StartCoroutine(Guard());
			}

		}

		// A guarded hit falls through to return false, with no health loss, gauge update or hit
		// reaction.
		if( _IsGuard == true )
		{
			fFinalPower = 0f;
		}

				
		if( fFinalPower > 0 )
		{
			// Änµ¿ ¾ÖŽÏ¸̀ŒÇ °ŁŜ±
			_healthValue -= fFinalPower;
			
			// Below a quarter of max health the shield and helmet are hidden, which also stops
			// later guard rolls.
			if ( _healthValue <_maxHealth*0.25f)
			{

				_shield.SetActive(false);
				_helmat.SetActive(false);

			}
		
			if(bCritical)
			{
				switch(UnityEngine.Random.Range(0,3))
				{
				case 0 :
					MainLogic.instance.AddHitImage(new Vector3( _transform.position.x , _transform.position.y + 1.5f,_transform.position.z),"critical2");
					break;
				case 1 :
					MainLogic.instance.AddHitImage(new Vector3( _transform.position.x , _transform.position.y + 1.5f,_transform.position.z),"bullseye");
					break;
				case 2 :
					MainLogic.instance.AddHitImage(new Vector3( _transform.position.x , _transform.position.y + 1.5f,_transform.position.z),"headshot");
					break;
				}
			}
		
			_gageDrawTime = 1f;

			// Gage Ç¥Œ̂ 
			if (  _gageObject)
			{
				_gageObject.SetActive(true);
				// The slider shows the GetEnergy to GetMaxEnergy ratio.
				_gageObject.GetComponent<UISlider>().sliderValue = GetEnergy() / GetMaxEnergy();
			}
			
			// Only health strictly below zero counts as death; the running coroutines are stopped
			// and the original material is restored first.
			if ( _healthValue < 0 ) 
			{
					// AI·Î Á/şÎ
				_shield.SetActive(false);
				_helmat.SetActive(false);

					_isHit = false;
					StopAllCoroutines();					
					_hitMesh.sharedMaterial = _orgMaterial;
					if ( ai )
						ai.ChangeState( AI_BASE.AISTATE.DEAD);
			}	
			else
			{
				// A hit reaction starts only when none is running and the NPC is not attacking.
				if ( _isHit == false )
				{
					if( _isAttack == false )
					{
						_isHit = true;
						StartCoroutine(Hit(fDelay));
					}
				}
			}
			
			return true;
		}
		return false;
	}

	protected virtual IEnumerator Guard()
	{
		_navMesh.speed = 0;
		_animator.SetBool("GUARD",true);
		yield return new WaitForSeconds(1.133f);


		_animator.SetBool("GUARD",false);
		_IsGuard = false;
		// Movement resumes at the stored speed after the 1.133-second guard pose.
		_navMesh.speed = speed;


	}



	public override IEnumerator RunDisappear()
	{
		if( _weaponObject)
		{
			_weaponObject.SetActive(false);
		}
		
		_animator.SetBool(_deadFlag,true);
		_navMesh.enabled = false;
		_controller.enabled = false;
		
		// Waits until layer 0's next state carries the END tag, then clears the dead flag so the
		// death transition does not repeat.
		while( true )
		{
			AnimatorStateInfo nextState = _animator.GetNextAnimatorStateInfo(0);
			if(nextState.IsTag("END"))
			{
				_animator.SetBool(_deadFlag,false);
				break;
			}
			yield return null;
		}
		
		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		while( true )
		{
			if( _animator.layerCount == 0 )
			{
				Zombie.Log("[" + name.ToString() + "]_animator.layerCount = 0 (Dead)");
				break;
			}
			
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			if(_info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				// _HideValue climbs from 0 to about 2 over two seconds and is reset to 0, so a
				// reused object renders fully.
				float fEffectTime = 0.0f;
				while( fEffectTime < 2 )
				{
					fEffectTime+=Time.deltaTime;
					
					foreach(SkinnedMeshRenderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue",fEffectTime);
					}
					yield return null;
				}
				
				_animator.SetBool(_deadFlag,false);
				
				foreach(SkinnedMeshRenderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue",0);
				}
				
				// Refreshing
				gameObject.SetActive(false);
				break;
			}
			yield return null;
		}
	}


	public override IEnumerator Dead()
	{
		
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.ENEMY_KILL] += 1;
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.NPC_Guardian_Kill] += 1;
		
		// Event NPCs still count in the play log but are not passed to AddKill.
		if(_IsEventNPC == false)
			MainLogic.instance.AddKill(gameObject, _score);
		
		// µł̧°̂ ±̧Á
		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0,0.1f,0);
		
		yield return null;
		
		if( _weaponObject)
		{
			_weaponObject.SetActive(false);
		}
		
		_animator.SetBool(_deadFlag,true);
		_navMesh.enabled = false;
		_controller.enabled = false;
		
		// µđ½Ăż¾Éô ³¡³
		while( true )
		{
			AnimatorStateInfo nextState = _animator.GetNextAnimatorStateInfo(0);
			if(nextState.IsTag("END"))
			{
				_animator.SetBool(_deadFlag,false);
				break;
			}
			yield return null;
		}
		
		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		while( true )
		{
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			if(_info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				// Items drop once, when the END animation finishes, before the fade starts.
				ItemDropp();
				float fEffectTime = 0.0f;
				while( fEffectTime < 2 )
				{
					fEffectTime+=Time.deltaTime;
					
					foreach(SkinnedMeshRenderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue",fEffectTime);
					}
					yield return null;
				}
				
				_animator.SetBool(_deadFlag,false);
				
				foreach(SkinnedMeshRenderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue",0);
				}
				
				// Refreshing
				gameObject.SetActive(false);
				break;
			}
			yield return null;
		}
		
	}

}
