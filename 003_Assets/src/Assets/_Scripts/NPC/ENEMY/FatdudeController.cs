/*
 * Drives the fat dude enemy on top of NPCController, overriding death, disappearing, the hit
 * reaction and its second attack. Dead and RunDisappear share one sequence: they set the death
 * flag, stop navigation and the controller, and wait for the animator to reach and finish an
 * END-tagged state. They then raise _HideValue on every skinned mesh for two seconds, reset it and
 * deactivate the object. Only Dead records the kill, bumps the counters, releases the damaging gas
 * cloud through GasAttack and drops items. AttackMode2 plays the flag-driven ATTACK2 animation and
 * calls AttackTarget once, halfway through.
 */
using System.Collections;
using UnityEngine;

public class FatdudeController : NPCController
{
	
	// Use this for initialization
	protected void Awake()
	{
        // Set before base.Awake() so that the base initialisation uses this enemy's ID.
        _nID = 154;
		base.Awake();
	}

    /// <summary>
    /// Same fade-out as Dead, but with no kill record, counters, gas or item drop.
    /// </summary>
    public override IEnumerator RunDisappear()
    {
        if (_weaponObject)
        {
            _weaponObject.SetActive(false);
        }

        _animator.SetBool(_deadFlag, true);
        _navMesh.enabled = false;
        _controller.enabled = false;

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

        while (true)
        {
			// If the animator has no layers, layer 0 is not read. The name is logged and the loop
			// ends, so on this path the object is never faded or deactivated.
			if( _animator.layerCount == 0 )
			{
				Zombie.Log("[" + this.name.ToString() + "]_animator.layerCount = 0 (Dead)");
				break;
			}

			AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsTag("END") && info.normalizedTime >= 1.0f)
            {
                float fEffectTime = 0f;
                // At 30 fps each step adds about 0.033, so the fade takes about 60 frames, roughly
                // two seconds.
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
                    mesh.material.SetFloat("_HideValue", 0f);
                }
                gameObject.SetActive(false);
                break;
            }

            yield return null;
        }
    }

    public override IEnumerator Dead()
    {
		// The counters are bumped first, whether or not this is an event NPC.
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[50]++;
		MonoSingleton<UserDataMgr>.instance.userGameInfo.playGameData[11]++;

        if (!_IsEventNPC)
        {
            MonoSingleton<MainLogic>.instance.AddKill(gameObject, _score);
        }

        if ( _weaponObject )
        {
            _weaponObject.SetActive( false );
        }

        
        _animator.SetBool(_deadFlag, true);
        
        // GasAttack has no yield before its end, so the gas cloud and its sound are produced at
        // once, within this frame.
        StartCoroutine(GasAttack());

        _navMesh.enabled = false;
        _controller.enabled = false;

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

        while (true)
        {
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsTag("END") && info.normalizedTime >= 1.0f)
            {
                // Unlike RunDisappear, a death drops items once the END state has finished
                // playing.
                ItemDropp();  //죽을때 아이템 드랍
                
                float fEffectTime = 0f;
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
                    mesh.material.SetFloat("_HideValue", 0f);
                }                
                gameObject.SetActive(false);
                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// fDelay is not used here. The HIT flag is held for a fixed 0.733 s, and then _isHit is
    /// cleared.
    /// </summary>
    protected override IEnumerator Hit(float fDelay)
    {
        _animator.SetBool("HIT", true);
        yield return new WaitForSeconds(0.733f);

        _animator.SetBool("HIT", false);

        _isHit = false;
    }

	protected IEnumerator GasAttack()
	{
        GameObject effect = MonoSingleton<EffectPoolManager>.instance.Instantiate("fx_fatdude_gas");
        effect.transform.localPosition = gameObject.transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);
        // The gas deals 5% of _attackValue, so 200 becomes 10. It has a duringTime of 5, and the
        // critical roll is made once, here.
        effect.GetComponent<AttackEffect>().attack = this._attackValue * 0.05f;
        effect.GetComponent<AttackEffect>().attackRange = this._attackRange;
        effect.GetComponent<AttackEffect>().critical = IsCritical();
        effect.GetComponent<AttackEffect>().duringTime = 5.0f;
        
        // 공격 사운드
        if (_AttackSound)
        {
		    MonoSingleton<SoundMGR>.instance.PlayEFM( _AttackSound , transform.position, _SoundVolume);
        }

        yield break;
	}

    /// <summary>
    /// Attaches the attack effect as a child at the local origin with unit scale, so it follows the
    /// enemy. The prefab's own rotation is used as its local rotation.
    /// </summary>
    protected override void AttackMode_Effect()
    {
        GameObject effect = Resources.Load("Prefab/fx/eff_fatdude_attack") as GameObject;
        GameObject effect2 = GameObject.Instantiate(effect) as GameObject;
        effect2.transform.parent = transform;
        effect2.transform.localPosition = Vector3.zero;
        effect2.transform.localRotation = effect.transform.localRotation;
        effect2.transform.localScale = Vector3.one;
    }

    // 방귀
    public override IEnumerator AttackMode2()
    {
		_navMesh.enabled = false;
		_navMesh.enabled = true;
		
		_attack_pattern = 2;


        // ANIFLAG.ATTACK2.ToString() gives the member name "ATTACK2", the same parameter that is
        // cleared below by its literal name.
        _animator.SetBool(ANIFLAG.ATTACK2.ToString(), true);
        
		GameObject effect = Resources.Load("Prefab/fx/eff_fatdude_attack2") as GameObject;
		GameObject effectClon = GameObject.Instantiate(effect, transform.position, transform.rotation) as GameObject;
		
		// The effect and the animation start together; the sound waits 0.5 s.
		yield return new WaitForSeconds(0.5f);

        // 공격 사운드
        if (_AttackSound)
        {
		    MonoSingleton<SoundMGR>.instance.PlayEFM( _AttackSound , transform.position, _SoundVolume);
        }

		bool bHit = false;
        // Progress is read even during a transition, as long as the current state carries the
        // ATTACK2 tag.
        while (true)
        {
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsTag("ATTACK2") )
            {

               // AttackTarget() runs once, at half the clip. If the 0.5 s wait has already carried
               // the state past that point, it runs on the first check.
               if (!bHit && info.normalizedTime >= 0.5f)
               {
                    bHit = true;
                    AttackTarget();
               }
                
                // Reaching the end of the clip clears the flag and ends the coroutine in the same
                // frame.
                if (info.normalizedTime >= 1.0f)
                {
                    _animator.SetBool("ATTACK2", false);
                    break;
                }
			}

            yield return null;
        }

        yield break;
    }

}
