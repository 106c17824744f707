/*
 * An enemy controller that drives its movement speed, death sequences and three attacks from the
 * Animator's layer-0 state tags. Update scales the walk speed to the walk cycle and then runs the
 * base update. Both death coroutines turn off the weapon, navigation and controller, wait for an
 * "END"-tagged state to finish, fade the skinned meshes over two seconds through a "_HideValue"
 * material float, reset it and deactivate the object. Each attack coroutine sets an animator bool,
 * spawns effects from the preload pool or Resources, acts once at a fixed point in the clip, and
 * clears the bool when the clip ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeatShieldController : NPCController
{
    public GameObject headPreb;

	protected void Awake()
    {
        // Assigned before base.Awake, so the value is already set when the base method runs.
        _nID = 164;
		base.Awake();
	}
	
	// Use this for initialization
	protected void Start()
    {		
		base.Start();
		// Set after base.Start, so it replaces whatever the base setup assigns.
		_isCheckDist = false;
	}
	
	// Update is called once per frame
	public override void Update()
    {
		AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
		if(info.IsTag("WALK") == true)
        {
			// Speed follows |sin(2π·t)|, peaking twice per loop: at t = 0.25 it is the full
			// _orgSpeed, and at t = 0.5 it is zero.
			_speedValue =
				(Mathf.Abs(Mathf.Sin(info.normalizedTime*Mathf.PI*2.0f)))*_orgSpeed;
		}
        else
        {
			_speedValue = _orgSpeed;
		}
		
		// Runs last, after _speedValue has been set for this frame.
		base.Update();
	}
	
	/// <summary>
	/// Same fade-out as Dead, but with no kill reward, statistics, blood effect or item drop.
	/// </summary>
	public override IEnumerator RunDisappear()
    {
		if(_weaponObject)
			_weaponObject.SetActive(false);
		_animator.SetBool( _deadFlag, true);
		_navMesh.enabled = false;
		_controller.enabled = false;
		
		// Polls each frame until the upcoming state carries the END tag, then clears the dead flag
		// once the transition has begun.
		while(true)
        {
			AnimatorStateInfo nextState = _animator.GetNextAnimatorStateInfo(0);
			if(nextState.IsTag("END") == true)
            {
				_animator.SetBool(_deadFlag, false);
				break;
			}
			yield return null;
		}
		
		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		while(true)
        {
			// An animator with no layers ends the coroutine at once, so the object is neither
			// faded nor deactivated.
			if(_animator.layerCount == 0)
            {
				Zombie.Log("[" + name.ToString() + "]_animator.layerCount = 0 (Dead)");
				break;
			}
			
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			if(_info.IsTag("END") == true && _info.normalizedTime >= 1.0f)
            {
				float fEffectTime = 0.0f;
				// _HideValue rises by deltaTime each frame, from about one frame's time to just
				// past 2.0; at 60 fps this takes about 120 frames.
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
				
				// Resetting to 0 leaves the materials unhidden if the object is enabled again.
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
        // Event NPCs do not add a kill or score; the statistics below are still counted.
        if (_IsEventNPC == false)
            MonoSingleton<MainLogic>.instance.AddKill(gameObject, _score);

        // 게임 플레이 정보
        ++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)GameInfo.NORMAL.FixedFreeze];
        ++MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[(int)GameInfo.NORMAL.Kill];

        GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
        GameObject effectClon = GameObject.Instantiate(effect) as GameObject;
        effectClon.transform.localPosition = _transform.localPosition + new Vector3(0, 0.1f, 0);

		// Waits one frame after the effect is spawned before the body is shut down.
		yield return null;

        if (_weaponObject)
            _weaponObject.SetActive(false);
        _animator.SetBool(_deadFlag, true);
        _navMesh.enabled = false;
        _controller.enabled = false;
		
		while(true)
        {
			AnimatorStateInfo nextState = _animator.GetNextAnimatorStateInfo(0);
			if(nextState.IsTag("END") == true)
            {
				_animator.SetBool(_deadFlag, false);
				break;
			}
			yield return null;
		}
		
		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

        // This loop has no layerCount check, so it keeps polling until the END clip has fully
        // played.
        while (true)
        {
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			if(_info.IsTag("END") == true && _info.normalizedTime >= 1.0f)
            {
                // Items drop once, when the END clip completes and before the fade starts.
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
		// The nav agent is turned off for this attack and is not turned back on here.
		_navMesh.enabled = false;
		_attack_pattern = 1;
		_animator.SetBool(_attackFlag, true);
	
		
		// 최초 샘플 효과
		GameObject effect = null;
		// Takes an instance from the preload pool first; only the Resources fallback positions the
		// effect 0.1 above the body.
		GameObject effectClon = PreLoadEffect.instance.Instantiate("eff_meat_shield_attack01");
		if(effectClon == null)
        {
			effect = Resources.Load("Prefab/fx/eff_meat_shield_attack01") as GameObject;
			effectClon = GameObject.Instantiate(effect, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
		}
		
		// 궤적 이펙트, 상태에 따른 제거, begin에서 제거됨
		effectClon = PreLoadEffect.instance.Instantiate("eff_meat_shield_attack01_trail");
		if(effectClon == null)
        {
			effect = Resources.Load("Prefab/fx/eff_meat_shield_attack01_trail") as GameObject;
			effectClon = GameObject.Instantiate(effect) as GameObject;
			// The fallback trail is parented to the weapon with an identity local transform, so it
			// follows the weapon.
			effectClon.transform.parent = _weaponObject.transform;
			effectClon.transform.localPosition = Vector3.zero;
			effectClon.transform.localRotation = Quaternion.identity;
			effectClon.transform.localScale = Vector3.one;
		}
		
		bool bHit = false;
		while(true)
        {
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
            // Time is read only in the ATTACK state and outside transitions, so the previous
            // state's normalizedTime is never used.
            if(_info.IsTag("ATTACK") == true && _animator.IsInTransition(0) == false)
            {
				// bHit makes AttackRange run only once, at 60% of the clip.
				if(bHit == false && _info.normalizedTime >= 0.6f)
                {
					bHit = true;
					AttackRange();
				}				
			
				if(_info.normalizedTime >= 1.0f)
                {
					_animator.SetBool(_attackFlag, false);
					// After the flag is cleared, one more frame passes before the coroutine ends.
					yield return null;
					break;
				}
			}
			yield return null;
		}
	}

    public override IEnumerator AttackMode2()
    {
        _navMesh.enabled = false;
        // Unlike AttackMode, the nav agent is switched off and then straight back on, so it stays
        // enabled during this attack.
        _navMesh.enabled = true;
        _attack_pattern = 2;
        // The string "ATTACK2" serves as both the animator bool and the state tag checked below.
        _animator.SetBool("ATTACK2", true);

        // 최초 샘플 효과
        GameObject effect = null;
        GameObject effectClon = PreLoadEffect.instance.Instantiate("eff_meat_shield_attack02");
        if(effectClon == null)
        {
            effect = Resources.Load("Prefab/fx/eff_meat_shield_attack02") as GameObject;
            effectClon = GameObject.Instantiate(effect, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;
        }

        // 궤적 이펙트, 상태에 따른 제거, begin에서 제거됨
        effectClon = PreLoadEffect.instance.Instantiate("eff_meat_shield_attack02_trail");
        if(effectClon == null)
        {
            effect = Resources.Load("Prefab/fx/eff_meat_shield_attack02_trail") as GameObject;
            effectClon = GameObject.Instantiate(effect) as GameObject;
            effectClon.transform.parent = _weaponObject.transform;
            effectClon.transform.localPosition = Vector3.zero;
            effectClon.transform.localRotation = Quaternion.identity;
            effectClon.transform.localScale = Vector3.one;
        }

		bool bHit = false;
		while(true)
        {
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
            if(_info.IsTag("ATTACK2") == true && _animator.IsInTransition(0) == false)
            {
				if(bHit == false && _info.normalizedTime >= 0.6f)
                {
					bHit = true;
					AttackRange();
				}

                if (_info.normalizedTime >= 1.0f)
                {
                    _animator.SetBool("ATTACK2", false);
                    yield return null;
                    break;
                }
			}
			yield return null;
		}
    }

    /// <summary>
    /// 공격 모드.
    /// </summary>
    public override IEnumerator AttackMode3()
    {
        _attack_pattern = 3;
        int nHeadCount = 10;    // spawn 할 최대 수량.
        // Heads already in the scene count toward the cap of 10: with 7 present, 3 spawn; with 10
        // or more, the coroutine exits before any animation starts.
        Component[] targetComponents = FindObjectsOfType(typeof(ZombieHeadController)) as Component[];
        nHeadCount -= targetComponents.Length;   // spawn시 현재 존재하는 머리 숫자만큼 전체 수량 감소.

        if (nHeadCount <= 0)
        {
            yield break;
        }

        _animator.SetBool("ATTACK3", true);

        Vector3 kSpawnPos = transform.position;
        // 공격 애니메이션 재생
        GameObject effect = null;
        GameObject effectClon = PreLoadEffect.instance.Instantiate("eff_meat_shield_attack03");
        if(effectClon == null)
        {
            effect = Resources.Load("Prefab/fx/eff_meat_shield_attack03") as GameObject;
            effectClon = GameObject.Instantiate(effect, transform.position + new Vector3(0, 0.1f, 0), transform.rotation) as GameObject;

            if (0 < effectClon.transform.childCount)
            {
                // The spawn point moves to the effect's first child only on the Resources path; a
                // pooled effect leaves it at this transform's position.
                kSpawnPos = effectClon.transform.GetChild(0).transform.position;
            }
        }

        // 이펙트를 대포가 발사되는 방향에 생성 시키고, spawn 위치를 이펙트의 위치로 변경시킨다.
        bool bHit = false;
        while (true)
        {
            AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
            if (_info.IsTag("ATTACK3") == true && _animator.IsInTransition(0) == false)
            {
                // Heads spawn once, at 65% of the clip.
                if (bHit == false && _info.normalizedTime >= 0.65f)
                {
                    bHit = true;

                    for (int n = 0; n < nHeadCount; ++n)
                    {
                        // Every head spawns at the same position and rotation, and each is
                        // activated explicitly after instantiation.
                        effectClon = GameObject.Instantiate(headPreb, kSpawnPos, transform.rotation) as GameObject;
                        effectClon.SetActive(true);
                    }
                }

                if (_info.normalizedTime >= 1.0f)
                {
                    _animator.SetBool("ATTACK3", false);
                    yield return null;
                    break;
                }
            }
            yield return null;
        }
        yield break;
    }
}
