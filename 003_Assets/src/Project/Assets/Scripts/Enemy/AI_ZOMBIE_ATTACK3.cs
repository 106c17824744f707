/*
 * Adds a third attack to the two-attack zombie AI, usable within _attack3Range once a random
 * cooldown runs out. Update counts that cooldown down each frame. stateMoveToTarget chases the
 * target on the nav mesh until a range check passes, then switches to ATTACK. stateAttack picks
 * the attack by distance, stores it in attackState and runs the matching controller coroutine,
 * which isAttackableToTarget later checks against. Distances use only x and z, so height is
 * ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AI_ZOMBIE_ATTACK3 : AI_ZOMBIE_ATTACK2 {
    /// <summary>
    /// Seconds until the third attack is ready again; it starts at zero, so the attack is available
    /// at once.
    /// </summary>
    private float _attack3Cooltime;
    public float _attack3Range = 10.0f;
    public float _attack3CooltimeMin = 6.0f;
    public float _attack3CooltimeMax = 8.0f;
	
    protected void Awake(){
		_type=AITYPE.ZOMBIE_ATK3;
        SetZombieType();
    }
    protected override void stateGlobal(){
        base.stateGlobal();
    }
    protected override void SetZombieType(){
    	base.SetZombieType();
    }
    public override void Update(){
		base.Update();
		
        // Counting stops once the value drops below zero, leaving it slightly negative; the ready
        // checks use <= 0.
        if(_attack3Cooltime >= 0){
			_attack3Cooltime -= Time.deltaTime;
		}
    }
	protected override IEnumerator stateMoveToTarget () {
		if(!_controller)
			yield break;
		_controller.navMesh.enabled = true;
		_controller.navMesh.Resume();
		while(true) {
			if(!_attackTarget) {
				ChangeState(AISTATE.READY);
				break;
			}
            // A target 3 units above and 4 across counts as 4 away.
            var distance0 = Vector2.Distance(new Vector2(_attackTarget.transform.position.x,_attackTarget.transform.position.z), new Vector2(transform.position.x,transform.position.z));
            if(distance0<=_attackRange){
                ChangeState(AISTATE.ATTACK);
				yield break;
            }else if(distance0>_attackRange && distance0<_attack2Range){
                ChangeState(AISTATE.ATTACK);
				yield break;
            }else if(distance0<=_attack3Range && _attack3Cooltime<=0){
                ChangeState(AISTATE.ATTACK);
				yield break;
            }
			
			_controller.navMesh.enabled = true;
			_controller.navMesh.speed = _controller.speed*_controller.speedFactor;
			_controller.navMesh.SetDestination(_attackTarget.transform.position);
			// The path is refreshed every 0.1 seconds rather than every frame.
			yield return new WaitForSeconds(0.1f);

			// ChangeState is called here without leaving the loop, unlike the branches above.
			if(!keepTarget) {
				ChangeState(AISTATE.READY);
			}
			yield return null;
		}
		yield return null;
	}
	
	public override bool isAttackableToTarget(){
        if(_attackTarget==null) return false;

        var distance = Vector2.Distance(new Vector2(_attackTarget.transform.position.x,_attackTarget.transform.position.z), new Vector2(transform.position.x,transform.position.z));
        // stateAttack sets attackState before each attack, so this tests the range of the attack
        // most recently chosen.
        if(attackState==1){
            if(distance<=_attackRange){
                return true;
            }
        }else if(attackState==2){
            if(distance<=_attack2Range){
                return true;
            }
        }else if(attackState==3){
        	if(distance<=_attack3Range)
            {
                return true;
            }
        }
        return false;
	}
	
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
                    attackState=1;
					yield return StartCoroutine(_controller.AttackMode());
				}
            }else if(distance0>_attackRange && distance0<_attack2Range && _attack2Cooltime<=0){
                transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
                if(_isAutoAttack) {
                    attackState=2;
					yield return StartCoroutine(_controller.AttackMode2());
				}
                // Float Random.Range gives a cooldown between min and max, which is 6 to 8 seconds
                // by default.
                _attack2Cooltime = Random.Range(_attack2CooltimeMin, _attack2CooltimeMax);
            }else if(distance0<=_attack3Range && _attack3Cooltime<=0){
                transform.rotation = Quaternion.LookRotation((_attackTarget.transform.position - transform.position).normalized);
                if(_isAutoAttack) {
                    attackState=3;
					yield return StartCoroutine(_controller.AttackMode3());
				}
                _attack3Cooltime = Random.Range(_attack3CooltimeMin, _attack3CooltimeMax);
            }else{
                // try other target
                ChangeState(AISTATE.READY);
                yield break;
            }
			yield return null;
		}
	}
}
