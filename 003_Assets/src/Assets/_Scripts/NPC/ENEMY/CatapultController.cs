/*
 * Drives the catapult enemy on top of NPCController by overriding its coroutines for death,
 * disappearing and two attacks. Both attacks share one loop: set an animator flag, poll layer 0
 * every frame, act once at 60% of the tagged state and clear the flag at 100%. AttackMode fires a
 * _blockShoot projectile from _shootPos, while AttackMode2 starts MakeBlock to drop _blockObject
 * blocks on and around the AI's attack target. Both hide _weaponObject after firing and show it
 * again at the end. Dead records the kill, waits for the END-tagged animation, drops items, fades
 * the skinned meshes through _HideValue and deactivates the object.
 */
using System.Collections;
using UnityEngine;


// 투석기 - 마법사-여왕 스테이지에 나오는 적
public class CatapultController : NPCController
{
	
	// Use this for initialization
	protected void Awake()
	{
        // The ID is assigned before base.Awake() runs, so the base setup already sees this enemy's
        // value.
        _nID = 163;
		base.Awake();
	}
    
	protected void Start()
	{
        base.Start();

		// This is assigned after base.Start(), so false stays in effect whatever the base setup
		// put there.
		_isCheckDist = false;
	}

    /// <summary>
    /// The catapult has no disappear sequence: the coroutine waits one frame and ends, leaving the
    /// object as it is.
    /// </summary>
    public override IEnumerator RunDisappear()
    {
        yield return null;
    }

    public override IEnumerator Dead()
    {
        if (!_IsEventNPC)
        {
            MonoSingleton<MainLogic>.instance.AddKill(gameObject, _score);
        }

		// 킬카운터 
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[42]++;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[11]++;

        GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
        GameObject effectClon = GameObject.Instantiate( effect, _transform.localPosition + new Vector3( 0.0f, 0.1f, 0.0f ), Quaternion.identity ) as GameObject;

        yield return null;

        if ( _weaponObject )
        {
            _weaponObject.SetActive( false );
        }

        _animator.SetBool(_deadFlag, true);
        _navMesh.enabled = false;
        _controller.enabled = false;
        
        // The death flag is held until the animator's next state is tagged END, and is cleared at
        // that point.
        while (true)
        {
            AnimatorStateInfo nextState = _animator.GetNextAnimatorStateInfo(0);
            if (nextState.IsTag("END"))
            {
                _animator.SetBool(_deadFlag, false);
                break;
            }
            
            yield return null;
        }


        //용광로녹는 이펙트 추가
        SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

        // Second wait: the END state must be current and played through (normalizedTime of 1 or
        // more) before items drop and the fade starts.
        while (true)
        {
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsTag("END") && info.normalizedTime >= 1.0f)
            {
                ItemDropp();  //죽으측 아이템 드랍
                float fEffectTime = 0f;

                // _HideValue rises with elapsed time on every skinned mesh. At 60 fps deltaTime is
                // about 0.0167, so the loop runs about 120 frames and ends at a value just at or
                // over 2.
                while (fEffectTime < 2f)
                {
                    fEffectTime += Time.deltaTime;

                    foreach (var mesh in meshes)
                    {
                        mesh.material.SetFloat("_HideValue", fEffectTime);
                    }
                    yield return null;
                }
                _animator.SetBool(_deadFlag, false);
                foreach (var mesh in meshes)
                {
                    // Each material is set back to 0, the value the fade starts from, before the
                    // object is deactivated.
                    mesh.material.SetFloat("_HideValue", 0f);
                }
                transform.gameObject.SetActive(false);
                break;
            }  

            yield return null;
        }
        
    }

    public override IEnumerator AttackMode()
    {
		_navMesh.enabled = false;
		_navMesh.enabled = true;

		// _attack_pattern records which attack is running: 1 here and 2 in AttackMode2.
		_attack_pattern = 1;

        _animator.SetBool(_attackFlag, true);
        
        bool bHit = false;
        
        while (true)
        {
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsTag("ATTACK") )
            {
               // Timing is read only outside transitions, so normalizedTime belongs to the attack
               // state itself.
               if ( !_animator.IsInTransition(0) )
               {
                    // bHit makes the shot fire only once per attack, at 60% of the clip.
                    if (!bHit && info.normalizedTime >= 0.6f)
                    {
                        bHit = true;

                        // The shot spawns at _shootPos and is pushed with a force of 100 along its
                        // own forward axis.
                        GameObject block = Instantiate(_blockShoot, new Vector3( _shootPos.transform.position.x, _shootPos.transform.position.y, _shootPos.transform.position.z), _shootPos.transform.rotation) as GameObject;
                        block.rigidbody.AddForce(block.transform.forward * 100.0f);

						//공격 한번 끝날떄 돌 바구니 안보이게 
						_weaponObject.SetActive (false);
                    }
                
                    if (info.normalizedTime >= 1.0f)
                    {
                        // After the flag is cleared, one more frame passes before the loop ends
                        // and the basket is shown again.
                        _animator.SetBool(_attackFlag, false);
                        yield return null;
					    break;
                    }
                }
            }

            yield return null;
        }

		//공격 한번 끝난후 돌 바구니 보이게
		_weaponObject.SetActive (true);
		yield break;
    }

    /// <summary>
    /// Drops one block above the target, then five more at random points found by the spawner. A
    /// failed search retries on the next frame without counting, so the loop ends only after five
    /// successes. Each success is followed by a 0.25 s wait, so the five blocks take at least 1.25
    /// s.
    /// </summary>
    private IEnumerator MakeBlock()
    {
        // With no target, no blocks are dropped at all.
        if ( _ai.attackTarget == null )
        {
            yield break;
        }

        // Each block starts 15 units above its point and is given that point as its _target.
        GameObject block = Instantiate( _blockObject, new Vector3( _ai.attackTarget.transform.position.x, _ai.attackTarget.transform.position.y + 15.0f, _ai.attackTarget.transform.position.z ), Quaternion.identity ) as GameObject;
        block.GetComponent<CatapultBlock>()._target = _ai.attackTarget.transform.position;


		for (int i = 0; i < 5; ) {

			Vector3 kPos = Vector3.zero;

			if( MonoSingleton<NPCManager>.instance.spawner.CalculateRandomPos(_ai.attackTarget.transform.position, 1f, 10f, out kPos))
			{
                GameObject block2 = Instantiate(_blockObject, new Vector3(kPos.x, kPos.y + 15.0f, kPos.z), Quaternion.identity) as GameObject;
                block2.GetComponent<CatapultBlock>()._target = kPos;

				i++;
				yield return new WaitForSeconds (0.25f);
			}
			else
				yield return null;
		}
    }

    // 돌 폭탄 투하!!!
    public override IEnumerator AttackMode2()
    {
		_navMesh.enabled = false;
		_navMesh.enabled = true;
		
		_attack_pattern = 2;

        _animator.SetBool("ATTACK2", true);

        bool bHit = false;

        while (true)
        {
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            
			if (info.IsTag("ATTACK2") )
            {
               if ( !_animator.IsInTransition(0) )
               {
                   if (!bHit && info.normalizedTime >= 0.6f)
                   {
                       bHit = true;
                       // MakeBlock runs as its own coroutine, so blocks keep falling after this
                       // attack has ended.
                       StartCoroutine(MakeBlock());
					   _weaponObject.SetActive (false);
                   }

                   if (info.normalizedTime >= 1.0f)
                   {
                       _animator.SetBool("ATTACK2", false);
                       yield return null;
					   break;
                   }
                }
            }

            yield return null;
        }

		_weaponObject.SetActive (true);
		yield break;
    }

	/// <summary>
	/// MakeBlock drops this prefab. _blockShoot is the prefab that AttackMode fires from the
	/// _shootPos object.
	/// </summary>
	public GameObject _blockObject;

	public GameObject _blockShoot;
	public GameObject _shootPos;

}
