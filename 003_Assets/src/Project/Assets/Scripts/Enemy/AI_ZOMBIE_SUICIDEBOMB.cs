/*
 * Specialises the normal zombie AI for the suicide bomber: Awake sets its own AI type, and
 * stateMoveToTarget drops the keepTarget check. Without that check, the chase stays on the chosen
 * target until it comes within range or disappears. stateAttack repeats the base pattern of facing
 * the target and running AttackMode while it is in range.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AI_ZOMBIE_SUICIDEBOMB : AI_ZOMBIE_NORMAL {
	
    protected void Awake(){
		_type=AITYPE.ZOMBIE_SUICIDEBOMB;
        SetZombieType();
    }
    protected override void SetZombieType(){
    	base.SetZombieType();
    }
    /// <summary>
    /// Calls the base Update so the inherited per-frame logic still runs alongside this class.
    /// </summary>
    private void Update () {
		base.Update();
		
    }
    protected override void stateGlobal(){
        base.stateGlobal();
    }
	/// <summary>
	/// Steers toward the target every 0.1 seconds. It leaves only for ATTACK, once within
	/// _attackRange, or for READY, when the target is gone.
	/// </summary>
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

            var distance0 = Vector2.Distance(new Vector2(_attackTarget.transform.position.x,_attackTarget.transform.position.z), new Vector2(transform.position.x,transform.position.z));
            if(distance0<=_attackRange){
                ChangeState(AISTATE.ATTACK);
				yield break;
            }
			
			_controller.navMesh.enabled = true;
			_controller.navMesh.speed = _controller.speed*_controller.speedFactor;
			_controller.navMesh.SetDestination(_attackTarget.transform.position);
			yield return new WaitForSeconds(0.1f);
			yield return null;
		}
		yield return null;
	}
	
    /// <summary>
    /// Declared virtual rather than override, so it hides the base stateAttack instead of taking
    /// its place in the base's virtual slot.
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
                // rotation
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
