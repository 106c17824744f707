/*
 * Specializes the shared NPC controller for a self-destructing zombie whose attack and death both
 * end in an explosion. AttackMode and Dead each wait one second and take an eff_kaboom effect from
 * the EffectPoolManager at the _effectPos marker. Both then play the attack sound, call
 * AttackRange, wait 0.33 s, deactivate the object and drop items. Dead first records kill
 * statistics and score and waits for the END transition before exploding. RunDisappear instead
 * fades the meshes out over two seconds, with no explosion.
 */
using UnityEngine;
using System.Collections;

public class KaboomController : NPCController
{
	/// <summary>
	/// Marker whose world position places the explosion. Both explosion paths read it without a
	/// null check, so it must be assigned.
	/// </summary>
	public GameObject _effectPos;
	
	protected void Awake()
	{
		_nID = (int)NPC_SCRIPT.KABOOM_ZOMBIE;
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
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.NPC_Kaboom_Kill] += 1;
		
		if(_IsEventNPC == false)
			MainLogic.instance.AddKill(gameObject, _score);
		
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
		
		// The explosion follows one second after the death transition into END begins.
		yield return new WaitForSeconds(1);
		GameObject effect = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_kaboom");
		effect.transform.position = _effectPos.transform.position;
		effect.transform.rotation = Quaternion.identity;
		
		if( _AttackSound )
		{
			SoundMGR.instance.PlayEFM(_AttackSound,transform.position,_SoundVolume);
		}
		
		// The same AttackRange call as in AttackMode runs after the explosion on death too.
		AttackRange();
		yield return new WaitForSeconds(0.33f);
		_animator.SetBool(_attackFlag,false);
		
		// Deactivating stops this coroutine at its next yield, but ItemDropp still runs because it
		// comes before that yield.
		gameObject.SetActive(false);
		ItemDropp();
		yield return null;
		
	}
	
	public override IEnumerator AttackMode()
	{
		_navMesh.enabled = false;
		// The character controller is disabled as well; this attack ends with the object
		// deactivated.
		_controller.enabled = false;
		_attack_pattern = 1;
		
		_animator.SetBool(_attackFlag,true);
		
		// Total attack time is 1 s before the explosion plus 0.33 s before deactivation.
		yield return new WaitForSeconds(1);
		GameObject effect = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_kaboom");
		effect.transform.position = _effectPos.transform.position;
		effect.transform.rotation = Quaternion.identity;
		
		if( _AttackSound )
		{
			SoundMGR.instance.PlayEFM(_AttackSound,transform.position,_SoundVolume);
		}
		
		AttackRange();
		yield return new WaitForSeconds(0.33f);
		_animator.SetBool(_attackFlag,false);
		
		gameObject.SetActive(false);
		ItemDropp();
	}
	

}
