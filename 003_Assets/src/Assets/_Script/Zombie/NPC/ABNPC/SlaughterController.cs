/*
 * Handles a melee NPC with two weapon trails, right and left. LateUpdate advances the animator
 * itself while an attack runs and otherwise defers to the base. It then steps each trail in fixed
 * 0.003 sub-steps across the last frame. AttackMode2 plays a second attack with spark and smoke
 * effects and a delayed AttackDir call, and waits for its ATTACK2 state to finish. Dead runs kill
 * credit, the death animation, the item drop and the fade, while RunDisappear only waits a frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlaughterController : NPCController
{
	public WeaponTrail _rightTrail;
	public WeaponTrail _leftTrail;

	/// <summary>
	/// Sub-step time carried from frame to frame and shared by both trails.
	/// </summary>
	private float tempT;
	protected float t = 0.033f;
	
	protected void Awake()
	{
		_nID = 160;
		
		base.Awake();
	}
	
	protected override void LateUpdate()
	{
		if(_isAttack)
		{
			// During an attack the animator is stepped here by the frame delta instead of through
			// base.LateUpdate.
			if(_animator)
				_animator.Update(Time.deltaTime);
		}
		else
		{
			base.LateUpdate();
		}

		// Clamped to 0.033, so a long frame yields only about eleven trail sub-steps; at 0 no
		// trail is stepped.
		t = Mathf.Clamp(Time.deltaTime, 0.0f, 0.033f);

		if (_rightTrail && t > 0)
		{
			// Example with t = 0.016 and tempT 0: six steps take tempT to 0.018, sampling from
			// Time.time - 0.013 to Time.time + 0.002, and 0.002 carries over.
			while (tempT < t)
			{
				tempT += 0.003f;
				
				if (_rightTrail.time > 0.0f)
					_rightTrail.Itterate(Time.time - t + tempT);
				else
					_rightTrail.ClearTrail();
			}
			tempT -= t;
			if (_rightTrail.time > 0.0f)
				_rightTrail.UpdateTrail(Time.time, t);
		}
		
		if (_leftTrail && t > 0)
		{
			// tempT holds the remainder left by the right trail, so the left trail's sub-steps
			// start from that offset.
			while (tempT < t)
			{
				tempT += 0.003f;
				
				if (_leftTrail.time > 0.0f)
					_leftTrail.Itterate(Time.time - t + tempT);
				else
					_leftTrail.ClearTrail();
			}
			tempT -= t;
			if (_leftTrail.time > 0.0f)
				_leftTrail.UpdateTrail(Time.time, t);
		}
	}
	
	public override IEnumerator AttackMode2()
	{
		_navMesh.enabled = false;
		_navMesh.enabled = true;
		
		_attack_pattern = 2;
	
		_animator.SetBool("ATTACK2", true);

		GameObject effect = Resources.Load("Prefab/fx/eff_slaughter_spark") as GameObject;
		GameObject effectClon = (GameObject)Instantiate(effect);
		effectClon.transform.parent = transform;
		effectClon.transform.localPosition = effect.transform.localPosition;
		effectClon.transform.localRotation = Quaternion.identity;
		effectClon.transform.localScale = Vector3.one;
		
		yield return new WaitForSeconds(0.77f);
		effect = Resources.Load("Prefab/fx/eff_slaughter_smoke") as GameObject;
		effectClon = (GameObject)Instantiate(effect);
		// The smoke is unparented, so it stays where the NPC stood 0.77 seconds into the attack.
		effectClon.transform.localPosition = transform.position;
		effectClon.transform.localRotation = transform.rotation * effect.transform.localRotation;
		effectClon.transform.localScale = Vector3.one;
		AttackDir(1);
		
		while(true)
		{
			AnimatorStateInfo _info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0); 
			
			if( _info.IsTag("ATTACK2") && _info.normalizedTime >= 1.0f )
			{				
				_animator.SetBool ("ATTACK2", false);
				break;
			}

			yield return null;
		}
		yield break;
	}
	
	public override IEnumerator RunDisappear()
	{
		yield return null;
	}
	
	public override IEnumerator Dead()
	{
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)PLAY_GAME_DATA.MONSTER_40]++;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)PLAY_GAME_DATA.MONSTER_KILL]++;

		if( !_IsEventNPC )
		{
			MainLogic.instance.AddKill(gameObject, _score);
		}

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
			
			if( nextState.IsTag("END") ) 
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

				_animator.SetBool (_deadFlag, false);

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
}
