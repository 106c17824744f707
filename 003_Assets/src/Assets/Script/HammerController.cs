/*
 * Specializes the shared NPC controller for the hammer zombie. Awake sets its script ID, and
 * AttackMode plays a timed swing that spawns a damage effect in front of the NPC. Dead and
 * RunDisappear share one teardown: hide the weapon, set the dead flag, stop navigation and the
 * character controller, and wait for the animator to reach a state tagged END. They then fade
 * every skinned mesh over two seconds through the _HideValue material float and deactivate the
 * object. Only Dead records kill statistics, awards score for non-event NPCs, spawns blood and
 * drops items.
 */
using UnityEngine;
using System.Collections;

public class HammerController : NPCController {

	protected void Awake()
	{
		// Assigned ahead of base.Awake, so the shared setup already sees this NPC type's ID.
		_nID = (int)NPC_SCRIPT.HAMMER_ZOMBIE;
		base.Awake();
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
		
		// Poll each frame until the transition target on layer 0 is tagged END, then clear the
		// dead flag once that transition has begun.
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
			// An animator with no layers ends the loop here, without fading or deactivating the
			// object.
			if( _animator.layerCount == 0 )
			{
				Zombie.Log("[" + name.ToString() + "]_animator.layerCount = 0 (Dead)");
				break;
			}
			
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			// normalizedTime reaches 1.0 once the END clip has played through one full time.
			if(_info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				float fEffectTime = 0.0f;
				// Fade driven by frame time: at 60 fps each frame adds about 0.0167, so _HideValue
				// climbs to just past 2 in roughly 120 frames.
				while( fEffectTime < 2 )
				{
					fEffectTime+=Time.deltaTime;
					
					foreach(SkinnedMeshRenderer mesh in meshes)
					{
						// Renderer.material returns a per-renderer material instance, so the fade
						// touches only this NPC's meshes.
						mesh.material.SetFloat("_HideValue",fEffectTime);
					}
					yield return null;
				}
				
				_animator.SetBool(_deadFlag,false);
				
				foreach(SkinnedMeshRenderer mesh in meshes)
				{
					// Reset to 0 so that a reactivated object starts fully visible.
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
		
		// Event NPCs still count toward these totals; they only skip the score awarded through
		// AddKill.
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.ENEMY_KILL] += 1;
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.NPC_OnehandHammer_Kill] += 1;
		
		if(_IsEventNPC == false)
			MainLogic.instance.AddKill(gameObject, _score);
		
		// µł̧°̂ ±̧Á
		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		// Blood effect spawns 0.1 units above the NPC.
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0,0.1f,0);
		
		// One frame passes between the blood effect and the start of the death animation.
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
				// Items drop when the END clip completes, before the fade begins.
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



	public override IEnumerator AttackMode()
	{
		_navMesh.enabled = false;
		
		_attack_pattern = 1;
		_animator.SetBool(_attackFlag,true);
		// With a weapon object, the weapon appears after 0.5 s; without one, the hit lands after
		// 1.0725 s.
		if( _weaponObject )
		{
			yield return new WaitForSeconds(0.5f);
			_weaponObject.SetActive(true);;
		}
		else
		{
			yield return new WaitForSeconds(1.0725f);
		}
		
		if( _AttackSound )
		{
			SoundMGR.instance.PlayEFM(_AttackSound,transform.position,_SoundVolume);
		}
		GameObject effect = Resources.Load("Prefab/fx/eff_hammerhand") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		// Parented only so the local offset puts the effect 2 units ahead and 0.1 up at double
		// scale, then unparented so it stays put when the NPC moves.
		effectClon.transform.parent = _transform;
		effectClon.transform.localPosition = new Vector3(0,0.1f,2);
		effectClon.transform.localScale = new Vector3(2,2,2);
		effectClon.transform.parent = null;
		// The effect carries the NPC's attack value, range and critical roll, with duringTime set
		// to 0.
		effectClon.GetComponent<AttackEffect>().attack = _attackValue;
		effectClon.GetComponent<AttackEffect>().attackRange = _attackRange;
		effectClon.GetComponent<AttackEffect>().critical = IsCritical();
		effectClon.GetComponent<AttackEffect>().duringTime = 0;
		AttackRange();
		
		// Total swing time is 0.5 + 1.0 + 0.26 = 1.76 s with a weapon, and 1.0725 + 0.4 = 1.4725 s
		// without one.
		if( _weaponObject )
		{
			yield return new WaitForSeconds(1.0f);
			_weaponObject.SetActive(false);;
			
			_animator.SetBool(_attackFlag,false);
			yield return new WaitForSeconds(0.26f);
		}
		else
		{
			_animator.SetBool(_attackFlag,false);
			// 0.25    ¹Ł²Ù±ă
			yield return new WaitForSeconds(0.4f);
		}
		
		
	}
	


}
