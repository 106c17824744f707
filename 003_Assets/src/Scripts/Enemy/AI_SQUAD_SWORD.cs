/*
 * Drives a sword squad member as a set of state coroutines. Each state method sets NavMeshAgent
 * movement and animator flags on the shared _controller, polls every frame or every 0.1 s, and
 * hands over by calling ChangeState with the next AISTATE. A leader is routed to STAY, from which
 * attack presses and movement read through _PcController lead to STAYATTACK, MOVE, MOVEATTACK and
 * the forced-attack states. A follower runs READY, MOVEFOLLOW, MOVETOTARGET, ATTACK and RETURN
 * around the point from GetReturnPos, while the stateGlobal override sends it to AVOID on low
 * health and _bSelfHeal links AVOID to healing in stateMoveFollow.
 */
using UnityEngine;
using System.Collections;
using System;

public class AI_SQUAD_SWORD : AI_SQUAD_NORMAL
{
	/// <summary>
	/// Set when an avoiding follower reaches its return point. While true, stateMoveFollow heals
	/// instead of searching for targets, and stateGlobal and stateReady skip their low-HP and
	/// attack-first checks. It is cleared once healed energy passes the cap.
	/// </summary>
	private bool _bSelfHeal = false;
	/// <summary>
	/// Compared as a percentage of max energy: with the default 10 and max energy 200, AVOID starts
	/// once energy drops below 20.
	/// </summary>
	public float _avoidCheckHP = 10.0f;			//회피체크 시점 HP - _attackStopOnHp와 비슷한 개념
	/// <summary>
	/// Percent of max energy: healing is clamped to max * 30 / 100, for example 60 for max 200, and
	/// crossing it clears _bSelfHeal.
	/// </summary>
	public float _selfHealMaxHP = 30.0f;		//셀프힐 멈추는 HP
	/// <summary>
	/// Percent of max energy restored per second: with 10 and max 200, each frame adds 200 * 10 *
	/// 0.01 * deltaTime, which is 20 per second.
	/// </summary>
	public float _SelfHealSpeed = 10.0f;		//셀프힐 속도

	protected void Awake()
	{
		_type = AI_BASE.AITYPE.SQARD_SWORD;
	}
	
	// 전역적으로 선처리되야하는 state
	protected override void stateGlobal()
	{
		base.stateGlobal();
		
		// A leader left in READY is moved to STAY here, but only while it has a controller and a
		// leader object and is alive.
		if (_IsLeader)
		{
			if (_controller && _LeaderGameObject && !isDead())
				if (state == AISTATE.READY) ChangeState(AISTATE.STAY);
		}
		else
		{
			//회피 check
			if (_bSelfHeal == false && !isDead() && _controller && _controller.GetMaxEnergy() > 0)
			{
				// The ratio is in percent so it compares directly with _avoidCheckHP, and the
				// max-energy check above keeps the division from dividing by zero. Followers
				// already self-healing are skipped, so they are not pushed back into AVOID while
				// still below the threshold.
				float fHPRatio = (_controller.GetEnergy() / _controller.GetMaxEnergy()) * 100;
				
				if (fHPRatio < _avoidCheckHP)
					ChangeState(AISTATE.AVOID);
			}
		}
	}

	/// <summary>
	/// Follower loop run every frame. It heals while _bSelfHeal is set; otherwise it switches to
	/// MOVETOTARGET as soon as a target within _sightDistance is found. In both cases it keeps
	/// steering toward GetReturnPos, and losing the leader drops back to READY.
	/// </summary>
	protected virtual IEnumerator stateMoveFollow()
	{
		// 리더에게로 이동
		if (!_controller) yield break;
		
		_controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
		_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
		
		NavMeshAgent navMesh = _controller.navMesh;
		navMesh.acceleration = 13.6f;
		navMesh.angularSpeed = 600;
		// Walking pace is 5 scaled by _controller.speedFactor, slower than the fixed 6.75 run used
		// by AVOID and RETURN.
		navMesh.speed = 5* _controller.speedFactor;
		
		GameObject target = null;
		float fDistance = 0.0f;

		while (true)
		{
			if (_LeaderGameObject == null)
			{
				ChangeState(AISTATE.READY);
				break;
			}
				
			
			if (_bSelfHeal == true)
			{
				// No healing happens at zero energy or when dead.
				if (_controller.GetEnergy() > 0 && !isDead())
				{
					float fNewHP = _controller.GetEnergy() + _controller.GetMaxEnergy() * _SelfHealSpeed * 0.01f * Time.deltaTime;
					float fMaxHP = _controller.GetMaxEnergy() * _selfHealMaxHP * 0.01f;
					
					// Crossing the cap clamps energy to it and ends self-heal, so the next frame
					// searches for targets again.
					if (fNewHP > fMaxHP)
					{
						fNewHP = fMaxHP;
						_bSelfHeal = false;
					}
						
					
					_controller.SetEnergy(fNewHP);
				}
			}
			// 공격 대상 찾기
			else
			{
				// Only reached when not healing, so a healing follower keeps following even with
				// enemies in sight.
				target = _FindAttackTarget(out fDistance);
				if (target && fDistance <= _sightDistance)
				{
					_attackTarget = target;
					ChangeState(AISTATE.MOVETOTARGET);
					break;
				}
			}
			
			
			
			// The agent is enabled and resumed on every pass because stateMoveToTarget and
			// stateAttack call Stop on it, and the destination is re-read from GetReturnPos each
			// frame.
			_controller.navMesh.enabled = true;
			navMesh.Resume();
			Vector3 vPos = GetReturnPos();
			_controller.navMesh.SetDestination(vPos);
			
			yield return null;
		}
		
		yield return null;
	}
	
	
	// 대기 - 공격우선 같은거 구현에 맞춰서 공격으로 가거나 stateMoveFollow 로 가자
	protected virtual IEnumerator stateReady()
	{
		// A one-shot decision rather than a loop: a leader goes to STAYATTACK or STAY, a follower
		// to MOVETOTARGET or MOVEFOLLOW. A target found beyond _sightDistance is ignored, and the
		// search is skipped entirely when _IsAttackFirst is off or _dontattackLock is set.
		float fDistance = 0.0f;
		GameObject target;
		
		if (_IsLeader)
		{
			// 적 찾기
			if (_IsAttackFirst == true && _dontattackLock == false)
			{
				target = _FindAttackTarget(out fDistance);
				
				if (target && fDistance <= _sightDistance)
				{
					_attackTarget = target;
					ChangeState(AISTATE.STAYATTACK);
					yield break;
				}
			}
			
			// 가만히 서 있기
			
			ChangeState(AISTATE.STAY);
		}
		else
		{
			// 적 찾기
			if (_IsAttackFirst == true && _bSelfHeal == false && _dontattackLock == false)
			{
				// Followers also skip the search while self-healing, so they go straight to
				// MOVEFOLLOW to heal.
				target = _FindAttackTarget(out fDistance);
				
				if (target && fDistance <= _sightDistance)
				{
					_attackTarget = target;
					ChangeState(AISTATE.MOVETOTARGET);
					yield break;
				}
			}
			
			// 리더에게로 가기
			ChangeState(AISTATE.MOVEFOLLOW);
		}
		
		
		
		
		yield return null;
	}
	
	
	/// <summary>
	/// Runs back to the return point with high acceleration and the run animation, with attack
	/// swings cleared. On arrival it sets _bSelfHeal and goes to PAUSE.
	/// </summary>
	protected virtual IEnumerator stateAvoid()
	{
		if (!_controller) yield break;
		
		// Raised on entry and reset to 0 on both exits of the loop, arrival and loss of the
		// leader.
		_untouchCurTime = 999999.0f;
		GameObject target = null;
		float fDistance = 0.0f;
		_controller.navMesh.acceleration = 600f;
		_controller.navMesh.angularSpeed = 600f;
		_controller.navMesh.speed = 6.75f;
		_controller.SetAniFlag(CharController.ANIFLAG.RUN, true);
		_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
		SetAttackAni(-1);
		
		
		while(true)
		{
			if (_LeaderGameObject == null)
			{
				_untouchCurTime = 0.0f;
				ChangeState(AISTATE.READY);
				break;
			}
			
			// 리더에게로 가기
			Vector3 vPos = GetReturnPos();
			// Distance is measured on the XZ plane only, so height differences do not delay
			// arrival. Example: a return point at (3, 0, 4) with this object at the origin gives
			// 5, which counts as arrived when _followRange is 5 or more.
			fDistance = Vector2.Distance(new Vector2(vPos.x, vPos.z), new Vector2(transform.position.x, transform.position.z));
			
			// 만약 복귀 위치 안에 들어와 있다면 복귀 Pause
			if (fDistance <= _followRange)
			{
				_untouchCurTime = 0.0f;

				// stateMoveFollow heals while this flag is set, and stateGlobal stops
				// re-triggering AVOID.
				_bSelfHeal = true;
				ChangeState(AISTATE.PAUSE);
				break;
			}
				
			
			_controller.navMesh.enabled = true;
			_controller.navMesh.Resume();
			_controller.navMesh.SetDestination(vPos);
			// The path is refreshed about every 0.1 s plus one frame, not on every frame.
			yield return new WaitForSeconds(0.1f);
			
			yield return null;
		}
		
		yield return null;
	}
	
	// 공격 대상까지 이동
	protected virtual IEnumerator stateMoveToTarget()
	{
		// Chases _attackTarget, re-pathing every 0.1 s until the XZ distance is within
		// _attackRange, then switches to ATTACK.
		if (!_controller) yield break;
		
		_controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
		_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
		NavMeshAgent navMesh = _controller.navMesh;
		navMesh.acceleration = 13.6f;
		navMesh.angularSpeed = 600;
		navMesh.speed = 5 * _controller.speedFactor;
		// A snapshot of the target; when _attackTarget changes during the chase, the agent stops
		// and waits 0.3 s before chasing the new one.
		GameObject atTarget = _attackTarget;
		
		_controller.navMesh.enabled = true;
		
		while (true)
		{
			// A cleared target or _dontattackLock ends the chase in PAUSE.
			if (_attackTarget == null || _dontattackLock == true)
			{
				ChangeState(AISTATE.PAUSE);
				yield break;
			}
			
			if (atTarget != _attackTarget)
			{
				atTarget = _attackTarget;
				_controller.navMesh.Stop();
				yield return new WaitForSeconds(0.3f);
				continue;
			}
			
			
			// 거리 재기
			float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
			if (fDistance <= _attackRange)
			{
				ChangeState(AISTATE.ATTACK);
				yield break;
			}
			
			_controller.navMesh.enabled = true;
			_controller.navMesh.Resume();
			
			// The destination is the target's current position on each tick, so a moving target is
			// followed.
			_controller.navMesh.SetDestination(_attackTarget.transform.position);
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	
	// 복귀
	protected virtual IEnumerator stateReturn()
	{
		// The same run back to the return point as stateAvoid, but without _untouchCurTime or
		// self-heal: arriving within _followRange leads to PAUSE.
		if (!_controller) yield break;
		
		NavMeshAgent navMesh = _controller.navMesh;
		navMesh.acceleration = 600f;
		navMesh.angularSpeed = 600;
		navMesh.speed = 6.75f;
		
		_controller.SetAniFlag(CharController.ANIFLAG.RUN, true);
		_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
		SetAttackAni(-1);
		
		
		GameObject target = null;
		float fDistance = 0.0f;
		
		while (true)
		{
			if (_LeaderGameObject == null)
			{
				ChangeState(AISTATE.READY);
				break;
			}

			// 리더에게로 가기
			Vector3 vPos = GetReturnPos();
			fDistance = Vector2.Distance(new Vector2(vPos.x, vPos.z), new Vector2(transform.position.x, transform.position.z));
			
			// 만약 복귀 위치 안에 들어와 있다면 복귀 Pause
			if (fDistance <= _followRange)
			{
				ChangeState(AISTATE.PAUSE);
				break;
			}
			
			_controller.navMesh.enabled = true;
			_controller.navMesh.Resume();
			_controller.navMesh.SetDestination(vPos);
			yield return new WaitForSeconds(0.1f);
			
			yield return null;
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Exactly one of ATTACK, ATTACK2 and ATTACK3 is set for nType 1, 2 or 3. Any other value, such
	/// as the -1 used by callers, clears all three.
	/// </summary>
	private void SetAttackAni(int nType)
	{
		if (!_controller) return;
		
		switch(nType)
		{
			case 1:
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK2, false);
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK3, false);
			break;
			
			case 2:
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK2, true);
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK3, false);
			break;
			
			case 3:
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK2, false);
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK3, true);
			break;
			
			default:
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK2, false);
			_controller.SetAniFlag(CharController.ANIFLAG.ATTACK3, false);
			break;
		}
	}
	
	// 공격
	protected virtual IEnumerator stateAttack()
	{
		// Stops the agent and, while the target stays within _attackRange, faces it and plays one
		// random swing per pass. Leaving range returns to READY. Losing the target or
		// _dontattackLock waits 0.5 s, clears the swing flags and goes to PAUSE.
		if (!_controller) yield break;
		
		_controller.navMesh.enabled = true;
		_controller.navMesh.Stop();

		while (true)
		{
			// 공격 대상이 없으면 끝냄
			if (_attackTarget == null || _dontattackLock == true)
			{
				yield return new WaitForSeconds(0.5f);
				SetAttackAni(-1);
				ChangeState(AISTATE.PAUSE);
				yield break;
			}
			

			// 거리 재기
			float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
			if (fDistance <= _attackRange)
			{
				// The first rotation points straight at the target, including any height
				// difference. It is then replaced by a rotation with y zeroed, so the body only
				// turns around the vertical axis.
				transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
				Vector3 targetDir = transform.forward;
				Vector3 TargetDir = _attackTarget.transform.position - transform.position;
				TargetDir.y = 0;
				targetDir = TargetDir.normalized;
				transform.rotation = Quaternion.LookRotation(targetDir);
				
				if (_isAutoAttack == true)
				{
					// The integer Random.Range excludes its upper bound, so 0 to 2 plus 1 picks
					// swing 1, 2 or 3.
					SetAttackAni(UnityEngine.Random.Range(0, 3) + 1);
					
					// Waits for the swing by polling animator layer 1 every 0.1 s. bHit records
					// that a state tagged ATTACK was entered, and the loop ends when that state's
					// normalizedTime reaches 1 or when the layer leaves the ATTACK tag after
					// entering it.
					bool bHit = false;
					while (true)
					{
						AnimatorStateInfo _info = _controller.animator.GetCurrentAnimatorStateInfo(1);
						if (_info.IsTag("ATTACK") == true)
						{
							bHit = true;
							if (_info.normalizedTime >= 1.0f)
							{
								break;
							}
						}
						else
						{
							if (bHit == true)
							{
								break;
							}
						}
						
						yield return new WaitForSeconds(0.1f);
					}
					
					SetAttackAni(-1);
				}
			}
			else
			{
				ChangeState(AISTATE.READY);
				SetAttackAni(-1);
				yield break;
			}
			
			yield return null;
		}
	}
	
	// 공격
	protected virtual IEnumerator stateMoveAttack()
	{
		// Leader branch: while the attack press on _PcController._ai_base stays down and
		// _isAutoAttack is on, it plays forward plus attack and retargets every 0.1 s, mirroring
		// the result into _PcController.bAttack. Follower branch: it keeps swinging while a target
		// is within range, steers toward the return point, and goes to READY when the target is
		// lost or out of range.
		if (_IsLeader)
		{
			if (!_controller) yield break;
			
			_controller.navMesh.enabled = true;
			GameObject target = null;
			float _fDistance = 0.0f;

			while (true)
			{
				// With the press held but _isAutoAttack off, this loop only waits one frame at a
				// time.
				if (_PcController._ai_base._IsAttackPress == true)
				{
					if (_isAutoAttack == true)
					{
						while (true)
						{
							_controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
							_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
							_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
							
							// This exit calls ChangeState(STAYATTACK) and leaves the inner loop;
							// like the release exit, it then clears FORWARD and ATTACK and also
							// calls ChangeState(STAY).
							if (_PcController._Ismoving == false)
							{
								_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
								ChangeState(AISTATE.STAYATTACK);
								break;
							}
							
							if (_PcController._ai_base._IsAttackPress == false)
							{
								_PcController.bAttack = false;
								break;
							}
							
							// Retargeting rule: a forced target is kept only while it is already
							// the current target. Otherwise, and when there is no forced target,
							// the _FindAttackTarget result within _sightDistance replaces it and
							// clears _attackTargetForce, or the target is cleared.
							if (_attackTargetForce != null)
							{
								if (_attackTargetForce == _attackTarget)
								{
									
								}
								else
								{
									target = _FindAttackTarget(out _fDistance);
									if (target && _fDistance <= _sightDistance)
									{
										_attackTarget = target;
										_attackTargetForce = null;
										_PcController.bAttack = true;
									}
									else
									{
										_attackTarget = null;
										_PcController.bAttack = false;
									}
								}
							}
							else
							{
								target = _FindAttackTarget(out _fDistance);
								if (target && _fDistance <= _sightDistance)
								{
									_attackTarget = target;
									_attackTargetForce = null;
									_PcController.bAttack = true;
								}
								else
								{
									_attackTarget = null;
									_PcController.bAttack = false;
								}
							}
							
							// 목표물이 있다면 타겟팅 해주자
							if (_attackTarget)
							{
								float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
								// A target that was found but lies beyond _attackRange is dropped,
								// which also turns bAttack off.
								if (fDistance <= _attackRange)
								{
									transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
									
									Vector3 targetDir = transform.forward;
									Vector3 TargetDir = _attackTarget.transform.position - transform.position;
									TargetDir.y = 0;
									targetDir = TargetDir.normalized;
									transform.rotation = Quaternion.LookRotation(targetDir);
								}
								else
								{
									_attackTarget = null;
									_PcController.bAttack = false;
								}
							}
							else
							{
								_PcController.bAttack = false;
							}
							yield return new WaitForSeconds(0.1f);
						}
						
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
						
						ChangeState(AISTATE.STAY);
						yield break;
					}
				}
				else
				{
					// The press is already released: clear the target and go straight to STAY.
					_attackTarget = null;
					_PcController.bAttack = false;
					
					_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
					_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
					ChangeState(AISTATE.STAY);
					yield break;
				}
				
				yield return null;
			} 
		}
		else
		{
			// 리더에게로 이동
			if (!_controller) yield break;
			
			// Walking pace for the follower branch, reapplied while it moves below.
			float fSpeed = 5f;
			_controller.navMesh.enabled = true;
			
			NavMeshAgent navMesh = _controller.navMesh;
			navMesh.Resume();
			navMesh.acceleration = 13.6f;
			navMesh.angularSpeed = 600;
			navMesh.speed = fSpeed * _controller.speedFactor;
			
			_controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
			_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
			
			
			
			while (true)
			{
				// 공격 우선 강제 실행이 아니라면
				float fDistance;
				// The same retargeting rule as the leader branch, without touching
				// _PcController.bAttack.
				if (_attackTargetForce != null)
				{
					if (_attackTargetForce == _attackTarget)
					{
						
					}
					else
					{
						GameObject target = _FindAttackTarget(out fDistance);
						if (target && fDistance <= _sightDistance)
						{
							_attackTarget = target;
							_attackTargetForce = null;
						}
						else
						{
							_attackTarget = null;
						}
					}
				}
				else
				{
					GameObject target = _FindAttackTarget(out fDistance);
					if (target && fDistance <= _sightDistance)
					{
						_attackTarget = target;
						_attackTargetForce = null;
					}
					else
					{
						_attackTarget = null;
					}
				}

				// No target, or _dontattackLock set: clear the attack flag, wait 0.5 s, then
				// return to READY.
				if (_attackTarget == null || _dontattackLock == true)
				{
					_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
					yield return new WaitForSeconds(0.5f);
					
					ChangeState(AISTATE.READY);
					yield break;
				}
				
				// 거리 재기
				fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
				if (fDistance <= _attackRange)
				{
					transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
					
					Vector3 targetDir = transform.forward;
					Vector3 TargetDir = _attackTarget.transform.position - transform.position;
					TargetDir.y = 0;
					targetDir = TargetDir.normalized;
					transform.rotation = Quaternion.LookRotation(targetDir);
					
					
					if (_isAutoAttack == true)
					{
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
					}
				}
				else
				{
					_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
					
					ChangeState(AISTATE.READY);
					yield break;
				}
				
				_controller.navMesh.enabled = true;
				
				// 움직이지 않는애들은 스킵하자
				if (_IsLeader == false)
				{
					// The follower keeps moving to its return point each frame while attacking.
					// Within 0.01 units it only clears FORWARD instead of setting a destination.
					Vector3 vPos = GetReturnPos();
					float fTempDist = Vector2.Distance(new Vector2(vPos.x, vPos.z), new Vector2(transform.position.x, transform.position.z));
					
					_controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
					if (fTempDist < 0.01f)
					{
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
					}
					else
					{
						navMesh.speed = fSpeed * _controller.speedFactor;
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
						navMesh.SetDestination(vPos);
					}
					
					yield return null;
				}
			}
		}
		
	}
	
	// 이동
	protected virtual IEnumerator stateMove()
	{
		// Leader movement, polled every frame: pressing attack while moving goes to MOVEATTACK,
		// and stopping clears RUN and goes to STAY.
		_controller.navMesh.enabled = true;
		
		GameObject target = null;
		float fDistance = 0.0f;

		while (true)
		{
			if (_PcController._Ismoving == true)
			{
				if (_PcController._ai_base._IsAttackPress == true)
				{
					ChangeState(AISTATE.MOVEATTACK);
					break;
				}
				else
				{
					_controller.SetAniFlag(CharController.ANIFLAG.RUN, true);
				}
			}
			else
			{
				_controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
				ChangeState(AISTATE.STAY);
				break;
			}
			
			yield return null;
		}
		
		yield return null;
	}
	
	// 가만히 서있기
	protected virtual IEnumerator stateStay()
	{
		// Idle poll every 0.1 s. The attack press is checked first, so pressing attack while
		// moving goes to STAYATTACK rather than MOVE.
		if (!_controller) yield break;
		
		GameObject target = null;
		float fDistance = 0.0f;
		
		while (true)
		{
			if (_PcController._ai_base._IsAttackPress == true)
			{
				ChangeState(AISTATE.STAYATTACK);
				break;
			}

			if  (_PcController._Ismoving == true)
			{
				ChangeState(AISTATE.MOVE);
				break;
			}
			
			_controller.navMesh.enabled = true;
			_controller.navMesh.Resume();
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return null;
	}
	
	// 가만히 서서 공격
	protected virtual IEnumerator stateStayAttack()
	{
		// Stops the agent and, while the press is held, sets ATTACK and retargets every 0.1 s with
		// the same forced-target rule as stateMoveAttack. Starting to move calls MOVEATTACK,
		// releasing the press ends the inner loop, and finding no target goes to READY.
		if (!_controller) yield break;
		
		_controller.navMesh.enabled = true;
		_controller.navMesh.Stop();
		
		
		while (true)
		{
			if (_PcController._ai_base._IsAttackPress == true)
			{
				if (_isAutoAttack == true)
				{
					while (true)
					{
						if (_PcController._Ismoving == true)
						{
							ChangeState(AISTATE.MOVEATTACK);
							break;
						}
						
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
						
						if (_PcController._ai_base._IsAttackPress == false)
						{
							_PcController.bAttack = false;
							break;
						}
						
						
						if (_attackTargetForce != null)
						{
							if (_attackTargetForce == _attackTarget)
							{
								
							}
							else
							{
								float _fDistance;
								GameObject target = _FindAttackTarget(out _fDistance);
								if (target && _fDistance <= _sightDistance)
								{
									_attackTarget = target;
									_attackTargetForce = null;
									_PcController.bAttack = true;
								}
								else
								{
									_attackTarget = null;
									_PcController.bAttack = false;
								}

							}
						}
						else
						{
							float _fDistance;
							GameObject target = _FindAttackTarget(out _fDistance);
							if (target && _fDistance <= _sightDistance)
							{
								_attackTarget = target;
								_attackTargetForce = null;
								_PcController.bAttack = true;
							}
							else
							{
								_attackTarget = null;
								_PcController.bAttack = false;
							}
						}
						
						// A target that is kept but lies beyond _attackRange is not dropped here;
						// it just is not faced.
						if (_attackTarget)
						{
							float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
							if (fDistance <= _attackRange)
							{
								transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
								Vector3 targetDir = transform.forward;
								Vector3 TargetDir = _attackTarget.transform.position - transform.position;
								TargetDir.y = 0;
								targetDir = TargetDir.normalized;
								transform.rotation = Quaternion.LookRotation(targetDir);
							}
						}
						else
						{
							_PcController.bAttack = false;
							_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
							ChangeState(AISTATE.READY);
							yield break;
						}
						
						yield return new WaitForSeconds(0.1f);
					}
					_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
				}
			}
			else
			{
				// Press released: clear the target, bAttack and the attack flag, then go to STAY.
				_attackTarget = null;
				_PcController.bAttack = false;
				_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
				ChangeState(AISTATE.STAY);
				break;
			}
			
			yield return null;
		}
		
		yield return null;
	}
	
	// 강제 공격 - 제 자리에서 계속 스킬 사용
	protected virtual IEnumerator forciblyAttack()
	{
		// Stationary forced attack that never searches, so it relies on _attackTarget already
		// being set. It faces the target when within range, leaves for FORCIBLYMOVEATTACK when
		// _PcController reports movement, and clears swings and goes to STAY when there is no
		// target.
		if (!_controller) yield break;
		
		_controller.navMesh.enabled = true;
		_controller.navMesh.Stop();
		
		while (true)
		{
			if (_isAutoAttack == true)
			{
				bool bHit = false;
				while (true)
				{
					if (_PcController._Ismoving == true)
					{
						ChangeState(AISTATE.FORCIBLYMOVEATTACK);
						break;
					}
					
					
					// A new random swing is picked on every 0.1 s tick, not after the previous
					// animation ends as in stateAttack.
					SetAttackAni(UnityEngine.Random.Range(0, 3) + 1);
					
					// 거리 재기
					if (_attackTarget)
					{
						float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
						if (fDistance <= _attackRange)
						{
							transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
							
							Vector3 targetDir = transform.forward;
							Vector3 TargetDir = _attackTarget.transform.position - transform.position;
							TargetDir.y = 0;
							targetDir = TargetDir.normalized;
							transform.rotation = Quaternion.LookRotation(targetDir);

						}
					}
					else
					{
						SetAttackAni(-1);
						
						ChangeState(AISTATE.STAY);
						yield break;
					}
					
					yield return new WaitForSeconds(0.1f);

				}
				
				// 애니메이션 끝남.
				SetAttackAni(-1);
			}
			
			yield return null;
		}
	}
	
	// 강제 공격 - 무빙
	protected virtual IEnumerator forciblyMoveAttack()
	{

		// Moving forced attack: it asserts forward, attack and _PcController.bAttack every 0.1 s.
		// Stopping returns to FORCIBLYATTACK. This object's own attack press, a missing target or
		// _dontattackLock ends in STAY, and a target out of _attackRange ends in MOVE; each of
		// these clears the flags and bAttack first.
		if (!_controller) yield break;
		

		
		_controller.navMesh.enabled = true;
		
		GameObject target = null;
		float _fDistance = 0.0f;

		while (true)
		{
			if (_isAutoAttack == true)
			{
				while (true)
				{
					
					// bAttack is set again at the start of every tick and cleared only on the exit
					// paths below.
					_PcController.bAttack = true;
					
					
					if (_PcController._Ismoving == false)
					{
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
						ChangeState(AISTATE.FORCIBLYATTACK);
						yield break;
					}
					
					_controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
					_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
					_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
					
					
					// This reads the field on this object, not
					// _PcController._ai_base._IsAttackPress as the other states do.
					if (_IsAttackPress == true)
					{
						_PcController.bAttack = false;
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
						
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
						ChangeState(AISTATE.STAY);
						yield break;
					}
					
					if (_attackTarget == null || _dontattackLock == true)
					{
						_PcController.bAttack = false;
						
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
						
						ChangeState(AISTATE.STAY);
						yield break;
					}

					float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
					if (fDistance <= _attackRange)
					{
						transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
						
						Vector3 targetDir = transform.forward;
						Vector3 TargetDir = _attackTarget.transform.position - transform.position;
						TargetDir.y = 0;
						targetDir = TargetDir.normalized;
						transform.rotation = Quaternion.LookRotation(targetDir);

						if (_isAutoAttack == true)
						{
							_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
						}
					}
					else
					{						
						_PcController.bAttack = false;
						
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
						
						ChangeState(AISTATE.MOVE);
						yield break;
					}

					yield return new WaitForSeconds(0.1f);
				}
				
				_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
				_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
				
				ChangeState(AISTATE.STAY);
				yield break;
			}
			
			yield return null;
		}
	}
}
