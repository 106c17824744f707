/*
 * Specializes the shared NPC controller for the infected type, adding two weapon trails and child
 * position tweens. Awake sets the script ID and starts the trails only when both are assigned.
 * LateUpdate advances each assigned trail every frame, after the base late update. Dead follows
 * the same teardown as the other zombie controllers (stats, score, blood, dead flag, END-state
 * wait, item drop, two-second _HideValue fade, deactivation). It also enables every child
 * TweenPosition at the start and resets and disables them before deactivating. RunDisappear runs
 * the visual teardown without stats, score, drops or tweens.
 */
using UnityEngine;
using System.Collections;

public class InfectedController : NPCController {

	// ÀåÂø¹«±â ÆÐ½Ã º¸Á¶ ¹«±â
	public WeaponTrail _rightTrail;
	public WeaponTrail _leftTrail;
	
	float tempT;
	
	protected float t  = 0.033f;
	

	protected void Awake()
	{
		_nID = (int)NPC_SCRIPT.INFECTED;
		base.Awake();
		// Trails start only if both references are set, while LateUpdate checks each trail on its
		// own.
		if( (_rightTrail != null) && (_leftTrail != null) )
		{
			_rightTrail.StartTrail( 0,0) ;
			_leftTrail.StartTrail( 0,0) ;
		}
	}



	protected override void LateUpdate()
	{
		base.LateUpdate();
		
		if( _rightTrail )
		{
			// Each trail is iterated and then updated with the current time and this frame's
			// delta.
			_rightTrail.Itterate(Time.time);
			_rightTrail.UpdateTrail(Time.time, Time.deltaTime);
		}
		
		if( _leftTrail )
		{
			_leftTrail.Itterate(Time.time);
			_leftTrail.UpdateTrail(Time.time, Time.deltaTime);
		}
	}



	public override IEnumerator Dead()
	{
		
		// The tweens are gathered once, so the same set is reset and disabled at the end.
		TweenPosition[] tweens = GetComponentsInChildren<TweenPosition>();
		foreach(TweenPosition tween in tweens)
		{
			// Each tween is reset before it is enabled, so it plays from its start.
			tween.Reset();
			tween.enabled = true;
		}
		
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.ENEMY_KILL] += 1;
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.NPC_Infected_Kill] += 1;
		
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
			// The END clip must be tagged and fully played (normalizedTime at least 1) before
			// items drop and the fade starts.
			if(_info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				ItemDropp();
				float fEffectTime = 0.0f;
				// The mesh fade lasts about two seconds of accumulated frame time.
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
				
				//Æ®À© ²¨Áü 
				foreach(TweenPosition tween in tweens)
				{
					// The tweens are reset and disabled before the object deactivates, so a reused
					// object starts with them idle.
					tween.Reset();
					tween.enabled = false;
				}
				
				// Refreshing
				gameObject.SetActive(false);
				break;
			}
			yield return null;
		}
		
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
			// With no animator layers, this path exits without fading or deactivating.
			if( _animator.layerCount == 0 )
			{
				Zombie.Log("[" + name.ToString() + "]_animator.layerCount = 0 (Dead)");
				break;
			}
			
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			if(_info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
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
					// _HideValue is restored to 0 so that a reactivated object is visible again.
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
