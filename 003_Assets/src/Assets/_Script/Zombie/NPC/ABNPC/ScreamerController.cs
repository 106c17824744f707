/*
 * Handles a screamer NPC whose attack damages every damageable player inside a radius and a facing
 * cone. Animation events drive the attack: eventStart plays the sound and the scream effect, and
 * eventHit picks the radius by index, filters players, scales damage by NPC level and the active
 * character's level, then hits. Dead and RunDisappear share one death sequence: waits on
 * END-tagged states, a two-second fade, then deactivation. Only Dead credits the kill, updates
 * statistics and drops items.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScreamerController : NPCController
{
	float ScreamRange;
	public float AttackRange_1;
	public float AttackRange_2;
	public float AttackRange_3;
	public float AttackDgree = 35.0f;

	protected void Awake()
	{
		// Set before base.Awake runs, so any base setup that reads _nID finds this value; eventHit
		// also uses it as the CharTable row key.
		_nID = 153;

		base.Awake();
	}

	public override IEnumerator RunDisappear()
	{
		if (_weaponObject)
			_weaponObject.SetActive(false);

		_animator.SetBool(_deadFlag, true);
		_navMesh.enabled = false; 
		_controller.enabled = false;

		// Wait until layer 0 starts a transition into an END-tagged state, then clear the dead
		// flag.
		while(true)
		{
			AnimatorStateInfo nextState = ((Animator)_animator).GetNextAnimatorStateInfo((int)0); 	
			if(nextState.IsTag("END"))
			{
				_animator.SetBool(_deadFlag, false);
				break;
			}

			yield return null;
		}

		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

		while(true)
		{	
			// With no animator layers the loop logs and stops, leaving the object active and
			// unfaded.
			if(_animator.layerCount == 0)
			{
				Zombie.Log("[" + name.ToString() + "]_animator.layerCount = 0 (Dead)");
				break;	
			}

			AnimatorStateInfo _info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0);
			
			if( _info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				float fEffectTime = 0.0f;

				// _HideValue rises with elapsed time to just over 2.0, about 120 frames at 60 fps,
				// on each renderer's material instance.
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

				// Reset so the materials are not left faded if the object is activated again.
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

	public override IEnumerator Dead()
	{
		if( !_IsEventNPC )
		{
			MainLogic.instance.AddKill(gameObject, _score);
		}

		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)PLAY_GAME_DATA.MONSTER_46]++;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)PLAY_GAME_DATA.MONSTER_KILL]++;;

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
			if(_animator.layerCount == 0)
			{
				Zombie.Log("[" + name.ToString() + "]_animator.layerCount = 0 (Dead)");
				break;	
			}

			AnimatorStateInfo _info = ((Animator) _animator).GetCurrentAnimatorStateInfo((int) 0); 
			
			if( _info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				// Items drop once the END state has fully played, before the fade starts.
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

	public override void eventHit(int n)
	{
		if(n == 0){
			// n also goes to getDamage; any n other than 0, 1 or 2 keeps the previous ScreamRange.
			this.ScreamRange = AttackRange_1;
		}else if(n == 1){
			this.ScreamRange = AttackRange_2;
		}else if(n == 2){
			this.ScreamRange = AttackRange_3;
		}

		Transform objTrans = gameObject.GetComponent<CharController>().transform;
		if(MonoSingleton<MainLogic>.instance.GetPlayers() != null)
		{
			GameObject[] _NearChars= MonoSingleton<MainLogic>.instance.GetPlayers();
				
			for(int i = 0; i< _NearChars.Length; i++)
			{
				if(_NearChars[i] && Vector3.Distance(_NearChars[i].transform.position, transform.position) <= ScreamRange)
				{
					CharController CharController = _NearChars[i].GetComponent<CharController>();
					if(CharController && CharController.ai && CharController.ai.isDamageable())
					{
						// A player counts if inside the AttackDgree sector around forward, or
						// within 0.1 units at any angle.
						if(GetSectorInObject(objTrans.forward, objTrans.position, CharController.transform.position,AttackDgree) || Vector3.Distance(_NearChars[i].transform.position, transform.position)<=0.1f)
						{
							// Literal fallback of 1, not a table value, when _attack_pattern is
							// outside 1 to 5.
							int attackPattern = 1;
							
							if(_attack_pattern == 1) 
				            {
								attackPattern = CSVLoader<CharTable>.instance.GetData()[_nID].attack_pattern1;
							}
							else
							if(_attack_pattern == 2)
							{
								attackPattern = CSVLoader<CharTable>.instance.GetData()[_nID].attack_pattern2;
							}
							else
							if(_attack_pattern == 3)
							{
								attackPattern = CSVLoader<CharTable>.instance.GetData()[_nID].attack_pattern3;
							}
							else
							if(_attack_pattern == 4)
							{
								attackPattern = CSVLoader<CharTable>.instance.GetData()[_nID].attack_pattern4;
							}
							else
							if(_attack_pattern == 5)
							{
								attackPattern = CSVLoader<CharTable>.instance.GetData()[_nID].attack_pattern5;
							}

				            _attackValue = getDamage(attackPattern, n);

							if(_level > 1)
				        	{
				                // Adds 10% per level above 1, truncated: 100 at level 3 becomes
				                // 100 + (int)(100 * 2 * 0.1) = 120.
				                _attackValue += (int)((float)_attackValue * (float)(_level - 1) * 0.1f);
				            }

							int iUserLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot((int) eCHAR_DATA_SLOT.ACTIVE)._level;
				            // Then adds APL percent from the active character's level row: APL 15
				            // turns 120 into 120 + (int)18.0 = 138.
				            _attackValue += (int)(_attackValue * (CSVLoader<NpcStatDesignTable>.instance.GetData()[iUserLevel].APL * 0.01f));
							
							CharController.Hit(_attackValue, 0.0f, IsCritical());
						}
					}
				}
			}
		}

	}
	
	public override  void eventStart(int n)
	{
		if(_AttackSound)
			MonoSingleton<SoundMGR>.instance.PlayEFM(_AttackSound, transform.position, _SoundVolume);

		GameObject effect = Resources.Load("Prefab/fx/fx_screamer") as GameObject;
		GameObject effectClon = (GameObject)Instantiate(effect);

		// The scream effect sits at the SkillPos child with no local offset or rotation and is
		// destroyed after 1.4 seconds.
		Transform tr = transform.FindChild("SkillPos");
		effectClon.transform.parent = tr;
		effectClon.transform.localPosition = Vector3.zero;
		effectClon.transform.localRotation = Quaternion.Euler(0, 0, 0);
		Destroy(effectClon, 1.4f);
	}

}
