/*
 * Runs one squad member's behaviour as a set of coroutine states switched through ChangeState. A
 * unit that is not the leader follows the leader object at an offset, runs back when it falls far
 * behind, and fires on the nearest damageable NPC. The leader's states instead follow the player's
 * input through _PcController (_Ismoving, bAttack) and _IsAttackPress. All states share
 * _attackTarget, _attackTargetForce and the controller's animation flags. The forced-attack states
 * keep a target that is already set, while the other attack states search for a new target on
 * every tick.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Squad AI built on AI_BASE. Each unit takes either the leader role or the follower role from
/// _IsLeader, and most states branch on that flag.
/// </summary>
public class AI_SQUAD_NORMAL : AI_BASE
{


    // Use this for initialization
    protected void       Awake()
    {

        // The AI type is set in Awake, so it is already in place before Start and before any state
        // runs.
        _type = AITYPE.SQARD_GUN;
    }
    
    private void Start()
    {
        // Runs the base class's start logic before the leader lookup and weapon range setup below.
        base.Start();

        // A follower takes the first Player-tagged object whose AI_BASE reports _IsLeader as its
        // anchor. If no such object exists, _LeaderGameObject stays null, and the follower's
        // follow logic in stateGlobal and the move states does nothing or falls back to READY.
        if( !_IsLeader )
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

            foreach(GameObject player in players)
            {
                if(player.GetComponent<AI_BASE>()._IsLeader)
                {
                    _LeaderGameObject = player;
                    break;
                }
            }
        }

        // Only weapons on mount 1 set the attack range. If several are on that mount, the last one
        // found wins, and if none are, _attackRange keeps its previous value.
        WeaponObject[] weapons = GetComponentsInChildren<WeaponObject>();
        foreach (WeaponObject weapon in weapons)
        {
            if (weapon.GetMount() == 1)
            {
                _attackRange = weapon.GetRange();
            }
        }

        // With squad attacks turned off in GameOption, units still pick targets and turn to face
        // them, but the ATTACK animation flag is never raised, because every attack state checks
        // _isAutoAttack first.
        if (MonoSingleton<GameOption>.instance.bAttackSquads == false)
            _isAutoAttack = false;
    }

    /// <summary>
    /// Runs the base global logic first, then applies the squad's own rules for changing state by
    /// distance.
    /// </summary>
    protected override void stateGlobal()
    {
        base.stateGlobal();

        // The leader only ever leaves READY for STAY here, and only when it has a controller and a
        // leader object and is alive. Its other changes of state come from the state coroutines.
        if (_IsLeader)
        {
            if (_controller && _LeaderGameObject && !isDead() && state == AISTATE.READY)
            {
                ChangeState(AISTATE.STAY);
            }
            return;
        }

        if (_controller == null || _LeaderGameObject == null || isDead())
            return;

        // Follower distance is measured on the XZ plane, so differences in height are ignored.
        // With the defaults (_followRange 1, _fastReturnRange 10), a distance of 12 forces RETURN,
        // a distance of 3 starts MOVEFOLLOW, and a distance of 0.5 leaves the state alone.
        Vector3 vPos = GetReturnPos();
        
        Vector2 v1 = new Vector2(vPos.x, vPos.z);
        float fReturnDistance = Vector2.Distance(v1, new Vector2(transform.position.x, transform.position.z));

        if (fReturnDistance > _fastReturnRange)
        {
            if(state != AISTATE.RETURN)
                ChangeState(AISTATE.RETURN);
        }
        else if (fReturnDistance >= _followRange)
        {
            if(state != AISTATE.MOVEFOLLOW)
            {
                // Only READY moves to MOVEFOLLOW. A follower already attacking or moving toward a
                // target is not pulled back to the formation until the distance passes
                // _fastReturnRange.
                switch(state)
                {
                case AISTATE.READY:
                    ChangeState(AISTATE.MOVEFOLLOW);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The formation slot is the leader's position plus _vOffsetFollow. Without a leader it returns
    /// the world origin, which is why callers check _LeaderGameObject before they use it.
    /// </summary>
    protected Vector3 GetReturnPos()
    {
        Vector3 vPos = new Vector3(0, 0, 0);

        if (_LeaderGameObject == null)
            return vPos;

        vPos = _LeaderGameObject.transform.position + _vOffsetFollow;

        return vPos;
    }

    /// <summary>
    /// Returns the NPC-tagged object nearest on the XZ plane and writes its distance to fDistance.
    /// If there is no candidate, it returns null and fDistance stays at -1.
    /// </summary>
    protected override GameObject _FindAttackTarget( out float fDistance )
    {
        GameObject ret = null;
        fDistance = -1;

		// The leader targets nothing unless the player is holding attack. Followers always search.
		if (_IsLeader && !_IsAttackPress)
            return ret;

        {
            GameObject[]	npcs;
			GameObject[]	npcTemps = GameObject.FindGameObjectsWithTag("NPC");
            int c = npcTemps.Length;
            int index = 0;

			npcs = new GameObject[ c ];

			foreach (GameObject npc in npcTemps )
			{
				npcs [index] = npc;
				++index;
			}

            foreach (GameObject npc1 in npcs)
            {
				if (npc1 != null)
				{
					CharController charController = npc1.GetComponent<CharController>();

					// An NPC is skipped only when its CharController has an ai that reports it
					// cannot be damaged. NPCs without a CharController or an ai are still
					// candidates.
					if (charController && charController.ai)
					{
						if (charController.ai.isDamageable() == false)
							continue;
					}
					

                    Vector2 v1 = new Vector2(npc1.transform.position.x, npc1.transform.position.z);
                    Vector2 v2 = new Vector2(transform.position.x, transform.position.z);

                    float fTempDist = Vector2.Distance(v1, v2);

                    // A negative fDistance means no candidate yet, so the first valid NPC is
                    // always taken. For example, with NPCs at 4 and 2.5, the result is the one at
                    // 2.5 and fDistance is 2.5.
                    if (fTempDist < fDistance || fDistance < 0)
                    {
                        fDistance = fTempDist;
                        ret = npc1;
                    }
                }
            }
        }

        return ret;
    }
    /// STATE FUNCTIONS
    virtual protected IEnumerator stateReady()
    {
        // This state decides once and then changes state. A target only counts if it is within
        // _sightDistance, which is a different limit from _attackRange.
        float fDistance = 0;
        if (_IsLeader)
        {
            if (_IsAttackFirst && !_dontattackLock)
            {
                GameObject target = _FindAttackTarget(out fDistance);
                if (target)
                {
                    if (fDistance <= _sightDistance)
                    {
                        _attackTarget = target;
                        ChangeState(AISTATE.STAYATTACK);
                        yield break;
                    }
                }
            }
            // The leader reaches MOVEFOLLOW when nothing is in sight, and stateMoveFollow at once
            // sends it on to STAY.
            ChangeState(AISTATE.MOVEFOLLOW);


        }
        else
        {
            if (_IsAttackFirst && !_dontattackLock)
            {
                GameObject target = _FindAttackTarget(out fDistance);
                if (target)
                {
                    if (fDistance <= _sightDistance)
                    {
                        _attackTarget = target;
                        // MOVETOTARGET goes straight on to MOVEATTACK, so a follower that spots a
                        // target opens fire from where it stands.
                        ChangeState(AISTATE.MOVETOTARGET);
                        yield break;
                    }
                }
            }
            ChangeState(AISTATE.MOVEFOLLOW);
        }
        yield return null;
    }
    /// <summary>
    /// A fast catch-up run toward the formation slot, entered from stateGlobal when the follower is
    /// beyond _fastReturnRange.
    /// </summary>
    virtual protected IEnumerator stateReturn()
    {
        if (_controller == null)
            yield break;

        // High acceleration and turning speed, together with a speed of 6.75, let the unit close
        // the gap faster than in normal following at 5 times speedFactor.
        _controller.navMesh.acceleration = 600.0f;
        _controller.navMesh.angularSpeed = 600.0f;

		_controller.navMesh.speed = 6.75f;

        _controller.SetAniFlag(CharController.ANIFLAG.RUN, true);
        _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
        _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
        GameObject target = null;
        float fDistance = 0;

        // The destination is issued again every 0.1 s because the leader keeps moving. Losing the
        // leader goes to READY, and coming within 1.0 unit of the slot hands over to normal
        // following.
        while (true)
        {
            if (_LeaderGameObject == null)
            {
                ChangeState(AISTATE.READY);
                break;
            }

            Vector3 vPos = GetReturnPos();
            Vector2 v1 = new Vector2(vPos.x, vPos.z);

            fDistance = Vector2.Distance(v1, new Vector2(transform.position.x, transform.position.z));

            if (fDistance <= 1.0f)
            {
                ChangeState(AISTATE.MOVEFOLLOW);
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
    /// Normal formation following, which runs until a target appears within _attackRange or the
    /// leader is lost. Arriving at the slot does not end the state.
    /// </summary>
    virtual protected IEnumerator stateMoveFollow()
    {
        if (_IsLeader)
        {
            ChangeState(AISTATE.STAY);
			yield return null;
            yield break;
        }

        if (_controller == null)
            yield break;

        float fSpeed = 5.0f;

        {
            // Acceleration is lower than in stateReturn, so the unit moves more smoothly, and the
            // speed is scaled by the controller's speedFactor.
            _controller.navMesh.acceleration = 13.6f;
            _controller.navMesh.angularSpeed = 600.0f;
            _controller.navMesh.speed = fSpeed * _controller.speedFactor;
        }
        GameObject target = null;

        float fDistance = 0;


        while (true)
        {
            if (_LeaderGameObject == null)
            {
                ChangeState(AISTATE.READY);
                break;
            }


            // While following, the unit engages only targets inside _attackRange, not targets out
            // to _sightDistance, so it does not leave the formation to chase.
            target = _FindAttackTarget(out fDistance);

            if (target)
            {

                if (fDistance <= _attackRange)
                {
                    _attackTarget = target;
                    ChangeState(AISTATE.MOVEATTACK);
                    break;
                }
            }

            _controller.navMesh.enabled = true;
            _controller.navMesh.Resume();

            Vector3 vPos = GetReturnPos();

            {
                Vector2 v1 = new Vector2(vPos.x, vPos.z);
                fDistance = Vector2.Distance(v1, new Vector2(transform.position.x, transform.position.z));

                // The unit slows to 80% close to the slot, so with a speedFactor of 1 it drops
                // from 5.0 to 4.0 inside 0.5 units. No destination is issued at all once the unit
                // is within 0.001 of the slot.
                if (fDistance > 0.001f)
                {
                    if (fDistance < 0.5f)
                        _controller.navMesh.speed = fSpeed * 0.8f * _controller.speedFactor;
                    else
                        _controller.navMesh.speed = fSpeed * _controller.speedFactor;
                    _controller.navMesh.SetDestination(vPos);
                }
            }

            yield return new WaitForSeconds(0.1f);

            yield return null;
        }
        yield return null;
    }
    /// <summary>
    /// A pass-through state that sends a follower straight to the combined move-and-shoot state.
    /// </summary>
    virtual protected IEnumerator stateMoveToTarget()
    {
        ChangeState(AISTATE.MOVEATTACK);
        yield return null;
    }
    /// <summary>
    /// This also forwards to MOVEATTACK, so there is no separate attack-only state.
    /// </summary>
    virtual protected IEnumerator stateAttack()
    {
        ChangeState(AISTATE.MOVEATTACK);
        yield return null;
    }
    /// <summary>
    /// Shoots while moving. The leader's branch depends on player movement, while the follower's
    /// branch keeps shooting as it tracks its slot.
    /// </summary>
    virtual protected IEnumerator stateMoveAttack()
    {
        if ( _IsLeader )
        {
            if (_controller == null)
                yield break;

            _controller.navMesh.enabled = true;

			GameObject	target		= null;
			float		fDistance	= 0;

			while (true)
            {
				// Once the player stops moving, the leader drops to STAY, and stateStay can then
				// move it into STAYATTACK.
				if( _PcController._Ismoving )
				{
					_controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
					_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);

					// A forced target that is still the current target is kept without a new
					// search. Any other case searches again, and the search clears the forced
					// target when it finds one.
					if( _attackTargetForce != null && _attackTargetForce == _attackTarget )
					{
                    
					}			
					else
					{ 
						target = _FindAttackTarget( out fDistance );

						if(target)
						{
						
							if( fDistance <= _sightDistance )
							{
								_attackTarget 		= target;
								_attackTargetForce 	= null;
								_PcController.bAttack = true;
							}
							else
							{
							
								_attackTarget = null;
                    
								_PcController.bAttack = false;
							}
						}
						else
						{
						
							_attackTarget = null;
                    
							_PcController.bAttack = false;
						}		
					}

					// Having no target, or an active attack lock, stops the shooting and returns
					// the leader to plain MOVE.
					if(_attackTarget == null || _dontattackLock)
					{
						_PcController.bAttack = false;
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
						ChangeState(AISTATE.MOVE);
						yield break;
					}

					// The range check uses XZ distance, the same measure _FindAttackTarget uses.
					fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));

					if (fDistance <= _attackRange)
					{
						transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);

												// Rotation
						Vector3 kDir		= transform.forward;
						Vector3 kTagetDir	= _attackTarget.transform.position - transform.position;

						// The height difference is zeroed so the unit turns only about the
						// vertical axis and never tilts toward a target above or below it.
						kTagetDir.y 	= 0.0f;
						kDir 			= kTagetDir.normalized;

                        transform.rotation 	= Quaternion.LookRotation( kDir );

						if( _isAutoAttack == true )
							_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
					}
					else
					{
						_PcController.bAttack = false;
						_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
						ChangeState(AISTATE.MOVE);
						yield break;
					}
				}
				else 
				{
					_controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
					_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
					ChangeState(AISTATE.STAY);
					yield break;
				}	
                // The leader's moving attack re-checks ten times a second.
                yield return new WaitForSeconds(0.1f);
			}
        }
        else
        {
            if (_controller == null)
                yield break;

            float fSpeed = 5.0f;
            _controller.navMesh.enabled = true;
            _controller.navMesh.Resume();

            {
                _controller.navMesh.acceleration = 13.6f;
                _controller.navMesh.angularSpeed = 600.0f;
                _controller.navMesh.speed = fSpeed * _controller.speedFactor;
            }

            _controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
            _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
            
            while (true)
            {
				// Follower branch: this runs every frame rather than every 0.1 s, because its only
				// yield is the one after the movement step.
				float fDistance				= 0;

				if( _attackTargetForce != null && _attackTargetForce == _attackTarget )
				{
                    
				}			
				else
				{ 
					GameObject target = _FindAttackTarget( out fDistance );

					if(target)
					{
						
						if( fDistance <= _sightDistance )
						{
							_attackTarget 		= target;
							_attackTargetForce 	= null;
						}
						else
						{
							_attackTarget = null;
						}
					}
					else
					{
						_attackTarget = null;
					}		
				}


                // A follower with no target keeps the ATTACK flag off for half a second before
                // going back to READY, where it looks for a target again or resumes following.
                if (_attackTarget == null || _dontattackLock )
                {
                    _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
                    yield return new WaitForSeconds(0.5f);
                    ChangeState(AISTATE.READY);
                    yield break;
                }

                fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));

                if (fDistance <= _attackRange)
                {
                    transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);

                    // Rotation
					Vector3 kDir		= transform.forward;
				    Vector3 kTagetDir	= _attackTarget.transform.position - transform.position;

					kTagetDir.y = 0.0f;
					kDir 		= kTagetDir.normalized;

                    transform.rotation = Quaternion.LookRotation( kDir );


					if( _isAutoAttack == true )
						_controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
                }
                else
                {
                    _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
                    ChangeState(AISTATE.READY);
                    yield break;
                }

                _controller.navMesh.enabled = true;

                // After aiming, the follower keeps moving toward its slot, so it fires while it
                // holds formation. Inside 0.01 of the slot it drops the FORWARD flag instead of
                // issuing a new path.
                if (_IsLeader == false)
                {
                    Vector3 vPos        = GetReturnPos();
                    float 	fTempDist   = Vector2.Distance( new Vector2(vPos.x, vPos.z), new Vector2(transform.position.x, transform.position.z));

                    _controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
                    
					if( fTempDist < 0.01f )
                    {
                        _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
                    }
                    else
                    {
                        _controller.navMesh.speed = fSpeed * _controller.speedFactor;
                        _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
                        _controller.navMesh.SetDestination(vPos);
                    }
                    yield return null;
                }
            }
        }
    }
    /// <summary>
    /// Handles death. The phoenix game option instead refills the unit's energy to the maximum and
    /// sends it back to READY, so the unit never dies.
    /// </summary>
    virtual protected IEnumerator stateDead()
    {
        if (MonoSingleton<GameOption>.instance.bPhoenixSquad)
        {
            if (_controller)
            {
                _controller.SetEnergy(_controller.GetMaxEnergy());
            }
            Zombie.Log("Squad Phoenix Cheat Activate - " + gameObject.name.ToString());
            ChangeState(AISTATE.READY);
            yield break;
        }

        Zombie.Log("Squad (" + gameObject.name.ToString() + ") ----- Dead " );

        // The untouchable timer is reset before the controller's death routine runs.
        _untouchCurTime = 0;

        if (_controller == null)
            yield break;

        // Waits for the controller's own Dead coroutine, so this state only finishes once that
        // routine has finished.
        yield return StartCoroutine(_controller.Dead());
    }
   /// <summary>
   /// The leader's free movement state. It checks every frame for a target within _attackRange
   /// while the player moves, and goes to STAY once movement stops.
   /// </summary>
   virtual protected IEnumerator stateMove()
   {
       _controller.navMesh.enabled = true;

       GameObject   target      = null;
       float        fDistance   = 0;

       while(true)
       {
           if( _PcController._Ismoving )
           {
               _controller.SetAniFlag(CharController.ANIFLAG.RUN, true);
               
               target = _FindAttackTarget( out fDistance );

               if(target)
               {
              
                   // Targets are picked up only inside _attackRange here, not _sightDistance.
                   if( fDistance <= _attackRange )
                   {
                       _attackTarget = target;
                       ChangeState(AISTATE.MOVEATTACK);
                       break;
                   }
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
   /// <summary>
   /// The leader's idle state, polled every 0.1 s. Movement comes first and leads to MOVE, and
   /// otherwise a target within _attackRange leads to STAYATTACK.
   /// </summary>
   virtual protected IEnumerator stateStay()
   {
       if (_controller == null)
           yield break;

       GameObject target = null;

       float fDistance = 0;
       while (true)
       {
           if( _PcController._Ismoving )
           {
               ChangeState(AISTATE.MOVE);
               break;
           }
           else
           {
               target = _FindAttackTarget(out fDistance);

               if (target)
               {
                   if (fDistance <= _attackRange )
                   {
                       _attackTarget = target;
                       ChangeState(AISTATE.STAYATTACK);
                       break;
                   }
               }
           }
           // The navmesh agent is kept enabled and resumed while the unit is idle.
           _controller.navMesh.enabled = true;
           _controller.navMesh.Resume();
           yield return new WaitForSeconds(0.1f);
       }
       yield return null;
   }
   /// <summary>
   /// Shoots from a standing position. Player movement hands over to MOVEATTACK, and losing the
   /// target or range leads back to READY.
   /// </summary>
   virtual protected IEnumerator stateStayAttack()
   {
       if (_controller == null)
           yield break;

       while (true)
       {
           if (_PcController._Ismoving)
           {
               ChangeState(AISTATE.MOVEATTACK);
               break;
           }

           float fDistance = 0;

			if( _attackTargetForce != null && _attackTargetForce == _attackTarget )
			{
                    
			}			
			else
			{ 
				GameObject target = _FindAttackTarget( out fDistance );

				if(target)
				{
					
					if( fDistance <= _sightDistance )
					{
						_attackTarget 		= target;
						_attackTargetForce 	= null;

						_PcController.bAttack = true;
					}
					else
					{
						_attackTarget = null;

						_PcController.bAttack = false;
					}
				}
				else
				{

					_attackTarget = null;

					_PcController.bAttack = false;
				}		
			}


           // The half-second pause with the ATTACK flag off comes before READY, which delays the
           // next search for a target.
           if (_attackTarget == null || _dontattackLock)
           {
               _PcController.bAttack = false;
               _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);

               yield return new WaitForSeconds(0.5f);

               ChangeState(AISTATE.READY);
               yield break;
           }

           fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));

           if (fDistance <= _attackRange)
           {
               transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);

               // Rotation
		       Vector3 kDir		= transform.forward;
		       Vector3 kTagetDir	= _attackTarget.transform.position - transform.position;

				kTagetDir.y = 0.0f;
				kDir 		= kTagetDir.normalized;

               transform.rotation = Quaternion.LookRotation( kDir );

               if( _isAutoAttack == true )
                    _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
           }
           else
           {
			   _PcController.bAttack = false;

               _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
               ChangeState(AISTATE.READY);
               yield break;
           }

           yield return null;
       }
       yield return null;
   }
   /// <summary>
   /// Attacks an _attackTarget that is already set, without searching for a new one. Moving hands
   /// over to FORCIBLYMOVEATTACK, and pressing attack again cancels to STAY.
   /// </summary>
   virtual protected IEnumerator forciblyAttack()
   {
       if (_controller == null)
           yield break;

       while (true)
       {
           if (_PcController._Ismoving)
           {
               ChangeState(AISTATE.FORCIBLYMOVEATTACK);
               break;
           }
           else
           {
               // _IsAttackPress being set cancels the forced attack. Otherwise bAttack stays
               // raised on every frame while the unit is standing.
               if (_IsAttackPress)
               {
                   _PcController.bAttack = false;
                   _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
                   ChangeState(AISTATE.STAY);
                   yield break;
               }
               _PcController.bAttack = true;
           }


           // When the forced target is gone, or the attack lock is on, the state waits 0.5 s and
           // then returns to STAY rather than READY.
           if (_attackTarget == null || _dontattackLock )
           {
               _PcController.bAttack = false;
               _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
               yield return new WaitForSeconds(0.5f);
               ChangeState(AISTATE.STAY);
               yield break;
           }

           float fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));

           // Unlike stateStayAttack, a forced target that moves out of range ends the attack
           // instead of being replaced by a nearer one.
           if (fDistance <= _attackRange)
           {
               transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);

               // Rotation
		       Vector3 kDir		= transform.forward;
		       Vector3 kTagetDir	= _attackTarget.transform.position - transform.position;

				kTagetDir.y = 0.0f;
				kDir 		= kTagetDir.normalized;

               transform.rotation = Quaternion.LookRotation( kDir );

               if( _isAutoAttack == true )
                    _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
           }
           else
           {
			   _PcController.bAttack = false;

               _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
               ChangeState(AISTATE.STAY);
               yield break;
           }

           yield return null;
       }
   
       yield return null;
   }
   /// <summary>
   /// The moving form of the forced attack, polled every 0.1 s. Stopping returns to FORCIBLYATTACK,
   /// and an attack press cancels to STAY.
   /// </summary>
   virtual protected IEnumerator forciblyMoveAttack()
   {
       if( _controller == null )
           yield break;

       _controller.navMesh.enabled = true;

       GameObject target    = null;
       float fDistance      = 0;

       while (true)
       {
		   if (_IsAttackPress )
           {
               _PcController.bAttack = false;
               _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
               _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
               ChangeState(AISTATE.STAY);
               yield break;
           }

           if (_PcController._Ismoving)
           {
               // While the player moves, the state keeps the FORWARD animation and bAttack raised,
               // and it keeps shooting the same target as long as that target stays in range.
               _controller.SetAniFlag(CharController.ANIFLAG.RUN, false);
               _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, true);
               _PcController.bAttack = true;


               if (_attackTarget == null || _dontattackLock)
               {
                  _PcController.bAttack = false;
                   _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
                   _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
                   ChangeState(AISTATE.STAY);
                   yield break;
               }

               fDistance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x, _attackTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));

               if (fDistance <= _attackRange)
               {
                   transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);

                   // Rotation
		           Vector3 kDir		= transform.forward;
		           Vector3 kTagetDir	= _attackTarget.transform.position - transform.position;

				   kTagetDir.y = 0.0f;
				   kDir 		= kTagetDir.normalized;

                   transform.rotation = Quaternion.LookRotation( kDir );

                   if( _isAutoAttack == true )
                       _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, true);
               }
               else
               {
				   _PcController.bAttack = false;
                   _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
                   _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
                   // Moving out of range hands over to ordinary MOVE, which can then pick up a new
                   // target through _FindAttackTarget.
                   ChangeState(AISTATE.MOVE);
                   yield break;
               }
           }
           else
           {
               _controller.SetAniFlag(CharController.ANIFLAG.FORWARD, false);
               _controller.SetAniFlag(CharController.ANIFLAG.ATTACK, false);
               ChangeState(AISTATE.FORCIBLYATTACK);
               yield break;
           }
           yield return new WaitForSeconds(0.1f);
       }
    }

    /// <summary>
    /// The anchor object a follower tracks. When it is null, the follow checks in stateGlobal are
    /// skipped and the follow states fall back to READY.
    /// </summary>
    protected GameObject _LeaderGameObject = null;

    /// <summary>
    /// The slot distance at which a READY follower starts MOVEFOLLOW. It should stay below
    /// _fastReturnRange so that normal following comes into play before the fast return.
    /// </summary>
    public float        _followRange        = 1.0f;
    /// <summary>
    /// The slot distance beyond which a follower switches to the faster RETURN state, whatever
    /// state it is in.
    /// </summary>
    public float        _fastReturnRange    = 10;

    /// <summary>
    /// Lets other code set or replace the leader after Start. A value set here replaces whatever
    /// the Player-tag search found.
    /// </summary>
    public GameObject LeaderGameObject
    {
        get { return _LeaderGameObject; }
        set { _LeaderGameObject = value; }
    }


}
