/*
 * Handles a summoner NPC that, in AttackMode, spawns another NPC, plays its summon animation,
 * hides for ten seconds and reappears at the next position the NPC spawner reports. The cycle runs
 * as one coroutine that polls layer 0's current state to step the attack, HIDE and SHOW flags.
 * Each effect comes from the PreLoadEffect pool or, failing that, from a loaded prefab. Start
 * turns off distance checking and sets a 5-second idle time. Dead gives kill credit, the death
 * animation, the item drop and the fade, while RunDisappear only waits a frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SommonerController : NPCController
{
	public GameObject leftBall;
	public GameObject rightBall;
	
	protected void Awake()
	{
		_nID = 162;
		
		base.Awake();
	}
	
	protected void Start()
	{
		base.Start();
		
		// Set after base.Start, so these values replace any that the base start-up assigns.
		_isCheckDist = false;
		_maxIdleTime = 5.0f;
	}
	
	public override IEnumerator RunDisappear()
	{
		yield return null;
	}
	
	public override IEnumerator Dead()
	{
		if( !_IsEventNPC )
		{
			MainLogic.instance.AddKill(gameObject, _score);
		}

		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)PLAY_GAME_DATA.MONSTER_41]++;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)PLAY_GAME_DATA.MONSTER_KILL]++;

		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = (GameObject)Instantiate(effect);
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);
		
		yield return null;
		
		if(_weaponObject)
			_weaponObject.SetActive(false);
		
		_animator.SetBool(_deadFlag, true);
		_navMesh.enabled = false; 
		_controller.enabled = false;
		
		while(true)
		{
			AnimatorStateInfo nextState = ((Animator) _animator).GetNextAnimatorStateInfo((int) 0); 	
			if (nextState.IsTag ("END"))
			{
				_animator.SetBool(_deadFlag, false);
				break;
			}	
			
			yield return null;
		}
		
		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		while(true)
		{		
			AnimatorStateInfo _info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0); 
			
			if( _info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				ItemDropp();
				
				float fEffectTime = 0.0f;
				
				while(fEffectTime < 2.0f)
				{
					fEffectTime += Time.deltaTime;
					foreach(Renderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue", fEffectTime);
					}
					yield return null;
				}
				
				_animator.SetBool(_deadFlag, false);
				
				foreach(Renderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue", 0.0f);
				}
				
				gameObject.SetActive(false);
				
				break;
			}
			
			yield return null;
		}
	}

	public override IEnumerator AttackMode()
	{
		// With more than five objects tagged NPC the whole attack is skipped and nothing is
		// summoned.
		if( GameObject.FindGameObjectsWithTag("NPC").Length > 5)
			yield break;

		// The agent stays disabled for the rest of this coroutine; nothing here turns it back on.
		_navMesh.enabled = false; 
		_attack_pattern = 1;	
		
		SpawnNPC();
		
		GameObject effect;
		GameObject effectClon;
		Vector3 kPos;
		Quaternion kRot;

		// Each effect tries the pool first and only loads and instantiates the prefab when the
		// pool returns null.
		effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("eff_sommoner_summon");
		if (effectClon == null) {
			effect = (GameObject)Resources.Load("Prefab/fx/eff_sommoner_summon");
			effectClon = (GameObject)Instantiate(effect, transform.position + new Vector3(0.0f, 0.1f, 0.0f), transform.rotation);
		}

		effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("energyball_L");
		if (effectClon == null) {
			effect = (GameObject)Resources.Load("Prefab/fx/energyball_L");
			effectClon = (GameObject)Instantiate(effect);
		}
		// The clone's current world position and rotation are reused as its local offset under
		// leftBall, so it follows leftBall.
		kPos = effectClon.transform.position;
		kRot = effectClon.transform.rotation;
		effectClon.transform.parent = leftBall.transform;
		effectClon.transform.localPosition = kPos;
		effectClon.transform.localRotation = kRot;

		effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("energyball_R");
		if (effectClon == null) {
			effect = (GameObject)Resources.Load("Prefab/fx/energyball_R");
			effectClon = (GameObject)Instantiate(effect);
		}
		kPos = effectClon.transform.position;
		kRot = effectClon.transform.rotation;
		effectClon.transform.parent = rightBall.transform;
		effectClon.transform.localPosition = kPos;
		effectClon.transform.localRotation = kRot;
		
		_animator.SetBool(_attackFlag, true);

		AnimatorStateInfo _info;
		while(true)
		{
			_info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0); 
			
			if( _info.IsTag("ATTACK") && _info.normalizedTime >= 1.0f )
			{				
				_animator.SetBool (_attackFlag, false);

				break;
			}

			yield return null;
		}

		_animator.SetBool(_attackFlag, false);
		
		effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("eff_summoner_appear");
		if (effectClon == null) {
			effect = (GameObject)Resources.Load("Prefab/fx/eff_summoner_appear");
			effectClon = (GameObject)Instantiate(effect, transform.position + new Vector3(0.0f, 0.1f, 0.0f), transform.rotation);
		}

		_animator.SetBool("HIDE", true); 
		_animator.SetBool("SHOW", false);

		while(true)
		{
			_info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0); 
			
			if( _info.IsTag("HIDE") )
			{
				// HIDE is cleared once its state is playing; when the state finishes, the
				// controller is off for ten seconds and then both flags are set together.
				_animator.SetBool("HIDE", false);
				
				if( _info.normalizedTime >= 1.0f )
				{		

					_controller.enabled = false;		

					yield return new WaitForSeconds(10.0f);	
					
					_animator.SetBool("HIDE", true); 
					_animator.SetBool("SHOW", true); 
					
					break;
				}	
			}

			yield return null;
		}

		while(true)
		{	
			// Waits indefinitely for the spawner to raise _initPos, then moves to _spawnPos and
			// clears the flag, consuming that position.
			if(MonoSingleton<NPCManager>.instance.spawner._initPos)
			{	
				transform.position = MonoSingleton<NPCManager>.instance.spawner._spawnPos;
				MonoSingleton<NPCManager>.instance.spawner._initPos = false;
				break;
			}

			yield return null;
		}

		_controller.enabled = true;

		effectClon = MonoSingleton<PreLoadEffect>.instance.Instantiate("eff_summoner_appear");
		if (effectClon == null) {
			effect = (GameObject)Resources.Load("Prefab/fx/eff_summoner_appear");
			effectClon = (GameObject)Instantiate(effect, transform.position + new Vector3(0.0f, 0.1f, 0.0f), transform.rotation);
		}

		while(true)
		{
			_info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0); 
			
			if( _info.IsTag("SHOW"))
			{
				// Keeps HIDE cleared while SHOW plays, then clears SHOW when that state has
				// finished, ending the cycle.
				_animator.SetBool("HIDE", false);

				if( _info.normalizedTime >= 1.0f )
				{		
					_animator.SetBool("SHOW", false); 
					break;
				}	
			}
			yield return null;	
		}
		yield break;
	}
	

	private void SpawnNPC()
	{
		// Random.Range with equal int bounds returns that bound, so the summoned id is 151; this
		// NPC's level is passed along with the other fixed arguments.
		MonoSingleton<NPCManager>.instance.ImmediatlySpawn(gameObject, 10.0f, 5, UnityEngine.Random.Range((int)151, (int)151), true, level);
	}
}
