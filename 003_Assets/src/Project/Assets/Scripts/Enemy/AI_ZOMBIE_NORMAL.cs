/*
 * Drives a melee zombie through coroutine states. stateReady scans for a target every half second,
 * stateMoveToTarget steers the nav mesh agent toward it, and stateAttack faces it and runs the
 * controller's attack while it stays within _attackRange. The states hand over through
 * ChangeState, and each one drops back to READY when its target is lost or out of reach. Start
 * tunes _attackRange and _sightDistance per zombie type, and the type also decides which tagged
 * objects _FindAttackTarget considers. Distances are measured on the XZ plane, ignoring height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AI_ZOMBIE_NORMAL : AI_BASE {
    /// <summary>
    /// When false, stateMoveToTarget asks for READY after every steering step, so the nearest
    /// target is searched for again. When true, the chase stays on the current target.
    /// </summary>
    public bool keepTarget;
	
	protected void Awake()
	{
        _type = AITYPE.ZOMBIE_ATK1;
        SetZombieType();
	}
    protected override void stateGlobal(){
        base.stateGlobal();
    }
    protected override void SetZombieType(){
    	base.SetZombieType();
    }
	new void Start()
	{
        base.Start();

		// The game option switches auto attack off for every zombie type; the switch below cannot
		// turn it back on.
		if( !MonoSingleton<GameOption>.instance.bAttackZombies ) _isAutoAttack = false;
		// A zero attack range means ATTACK starts only at XZ distance 0. IDIOT also gets zero
		// sight, and _FindAttackTarget adds no candidates for it, so stateReady never picks a
		// target.
		switch(_zombieType){
		case ZOMBIETYPE.NONE:
			break;
		case ZOMBIETYPE.DEFENCE:
			_attackRange = 0;
            _sightDistance = 1000f; 
			break;
		case ZOMBIETYPE.DESTROY:
            _sightDistance = 1000f; 
			break;
		case ZOMBIETYPE.IDIOT:
			_attackRange = 0;
            _sightDistance =0f; 
			break;
		case ZOMBIETYPE.FURY:
            _sightDistance = 1000f; 
			break;
		}
        // Only random missions read the faraway flag from the mission type table, where an
        // npcFarawayType of 1 enables it. Every other mode turns off despawning by distance.
        if(MonoSingleton<Zombie>.instance.GetPlayMode()==E_PLAY_MODE.E_PLAY_RANDOMMISSION)
        {
            _IsFarawayDie = CSVLoader<MissionTypeTable>.instance.GetData()[MonoSingleton<Zombie>.instance._CurMissionTypeID].npcFarawayType ==1 ? true : false;
        }
        else
        {
            _IsFarawayDie = false;
        }
	}

    /// <summary>
    /// Gathers candidate objects by tag into one array and returns the closest on the XZ plane,
    /// writing its distance to fDistance. DEFENCE considers only GOAL and DESTROY only
    /// DESTROY_TARGET. NONE and FURY consider OPC, Player, DECOY and MISSION_NPC. IDIOT adds
    /// nothing, so it gets null with an fDistance of -1.
    /// </summary>
    protected override GameObject _FindAttackTarget(out float fDistance)
    {
        GameObject retObj = null;
        fDistance = -1f;

        GameObject[] target1 = GameObject.FindGameObjectsWithTag("DECOY"); 
        GameObject[] target2 = GameObject.FindGameObjectsWithTag("OPC");
        GameObject[] target3 = GameObject.FindGameObjectsWithTag("Player");
        GameObject[] target4 = GameObject.FindGameObjectsWithTag("MISSION_NPC");
        GameObject[] target5 = GameObject.FindGameObjectsWithTag("GOAL");
        GameObject[] target6 = GameObject.FindGameObjectsWithTag("DESTROY_TARGET");
        int targetArrSize = target1.Length + target2.Length + target4.Length + target5.Length + target6.Length + target3.Length;
        int targetArrCnt = 0;

        // The array is sized for every tag even though only some lists are copied into it. Unused
        // slots stay null and are skipped in the loop below.
        GameObject[] finalTargetArr = new GameObject[targetArrSize];

        if( _zombieType==ZOMBIETYPE.DEFENCE ) TargetEmbark(finalTargetArr, target5, ref targetArrCnt);
        else if(_zombieType==ZOMBIETYPE.DESTROY ) TargetEmbark(finalTargetArr, target6, ref targetArrCnt);
        else if(_zombieType==ZOMBIETYPE.NONE)
        {
            TargetEmbark(finalTargetArr, target2, ref targetArrCnt);
            TargetEmbark(finalTargetArr, target3, ref targetArrCnt);
            TargetEmbark(finalTargetArr, target1, ref targetArrCnt);
            TargetEmbark(finalTargetArr, target4, ref targetArrCnt);
        }
        else if(_zombieType==ZOMBIETYPE.FURY)
        {
            TargetEmbark(finalTargetArr, target2, ref targetArrCnt);
            TargetEmbark(finalTargetArr, target3, ref targetArrCnt);
            TargetEmbark(finalTargetArr, target1, ref targetArrCnt);
            TargetEmbark(finalTargetArr, target4, ref targetArrCnt);
        }
        
        foreach(GameObject target in finalTargetArr)
        {
            if( target == null )  continue;
            
            CharController EnemyObj = target.GetComponent<CharController>();
            
            var distance0 = Vector2.Distance(new Vector2(target.transform.position.x,target.transform.position.z), new Vector2(transform.position.x,transform.position.z));
            // A negative fDistance means nothing has been chosen yet, so the first non-null target
            // is taken, and later ones only if they are closer.
            if(distance0<fDistance || fDistance<0)
            {
                fDistance = distance0;
                retObj = target;
            }
        }

        return retObj;
    }

    /// <summary>
    /// Copies targetarr into _targets starting at index n. It advances n once per element, null or
    /// not, so a null entry leaves a null slot in the same place.
    /// </summary>
    private void TargetEmbark(GameObject[] _targets, GameObject[] targetarr, ref int n)
    {
        foreach( GameObject target in targetarr)
        {
            if( target != null) 
            {
                _targets[n] = target;
            }
            n++;
        }
    }
    
    /// <summary>
    /// Polls twice per second. With _IsFarawayDie set, a zombie whose player is farther than 1.5
    /// times its sight distance runs the disappear coroutine and ends with no target. For a sight
    /// of 1000, that limit is 1500.
    /// </summary>
    protected virtual IEnumerator stateReady() {
        float distance = 0;
        while(true) {
            if( _IsFarawayDie==true && MonoSingleton<MainLogic>.instance.Player!=null )
            {
                Transform temp_trans = MonoSingleton<MainLogic>.instance.Player.transform;
                float temp_Dist =Vector2.Distance(new Vector2(temp_trans.position.x,temp_trans.position.z), new Vector2(transform.position.x,transform.position.z));
                if( temp_Dist > _sightDistance*1.5f )
                {   
                    var temp_controller = _controller as NPCController;
                    StartCoroutine( temp_controller.RunDisappear() );
                    _attackTarget = null;
                    break;
                }
            }

            // Without _IsAttackFirst the loop exits at once, and the zombie moves only if
            // _attackTarget was already set.
            if(_IsAttackFirst) {
                if(!isUntouchable()) {
                    GameObject target = _FindAttackTarget(out distance);
                    if(target && distance <= _sightDistance) {
                        // Head to target
                        _attackTarget = target;
                        break;
                    }                
                }
            } else {
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        
        // Enters MOVETOTARGET only when a target survived the loop; a despawn clears it first, so
        // no move follows.
        if(_attackTarget) { 
            ChangeState(AISTATE.MOVETOTARGET);
            yield break;
        }
        yield return null;
    }
	
	/// <summary>
	/// Reissues the destination every 0.1 seconds so a moving target is followed, recomputing the
	/// speed from speed and speedFactor on each step.
	/// </summary>
	protected virtual IEnumerator stateMoveToTarget() {
		if(!_controller)
			yield break;
		_controller.navMesh.enabled = true;
		_controller.navMesh.Resume();
		while(true) {
			if(!_attackTarget) {
				ChangeState(AISTATE.READY);
				break;
			}

            var distance0 = Vector2.Distance(new Vector2(_attackTarget.transform.position.x,_attackTarget.transform.position.z), new Vector2(transform.position.x,transform.position.z));
            if(distance0<=_attackRange){
                ChangeState(AISTATE.ATTACK);
				yield break;
            }
			
			_controller.navMesh.enabled = true;
			_controller.navMesh.speed = _controller.speed*_controller.speedFactor;
			_controller.navMesh.SetDestination(_attackTarget.transform.position);
			yield return new WaitForSeconds(0.1f);

			if(!keepTarget) {
				ChangeState(AISTATE.READY);
			}
			yield return null;
		}
		yield return null;
	}
	
    /// <summary>
    /// Stops the agent, then each frame turns toward the target. With auto attack on, it waits for
    /// the controller's AttackMode coroutine to finish before checking the range again. A lost or
    /// out-of-range target sends it back to READY for a new search.
    /// </summary>
    protected virtual IEnumerator stateAttack() {
		if(!_controller)
			yield break;

        _controller.navMesh.enabled = true;
        _controller.navMesh.Stop();

		while(true) {
			if(_attackTarget == null) {
				ChangeState(AISTATE.READY);
				yield break;
			}

            var distance0 = Vector2.Distance(new Vector2(_attackTarget.transform.position.x,_attackTarget.transform.position.z), new Vector2(transform.position.x,transform.position.z));
            if(distance0<=_attackRange){
                transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
                if(_isAutoAttack) {
					yield return StartCoroutine(_controller.AttackMode());
				}
            }else{
                // try other target
                ChangeState(AISTATE.READY);
                yield break;
            }
			
			yield return null;
		}
	}
}
