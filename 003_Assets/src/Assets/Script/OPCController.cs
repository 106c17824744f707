/*
 * Moves and aims an AI companion with a NavMeshAgent around another object, _player. Update turns
 * the agent's velocity into run and forward animator flags. Once _player is set, Update caches its
 * PCController and starts the RunTargetPosition coroutine, which decides each frame where the
 * agent goes and whether it attacks. In auto or NPC mode outside fever mode, it regroups near the
 * player, or when close, faces and attacks the nearest NPC. Otherwise it follows the player and
 * copies the player's attack direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OPCController : PlayerController {

	public Transform _target;
	private bool _movement = false;
	public GameObject _player;
	private PCController _pcController = null;
	private bool _retreat = false;
	private Vector3	_retreatPos = Vector3.zero;
	private Vector3	_idleDir = Vector3.zero;
	public bool		_bIsNPC = false;
	private bool	_autoTarget = true;
	
	public override GameObject GetTarget() {
		return _player;
	}

	public override void StopAI() {
		StopCoroutine("RunTargetPosition");
	}
	
	public override void StartAI() {
		StartCoroutine("RunTargetPosition");
	}

	void Update() {
		if(IsDead()) {
			return;
		}
		
		// Caching the controller keeps later frames from starting the AI again.
		if(_pcController == null && _player) {
			_pcController = _player.GetComponent<PCController>();
			StartAI();
		}

		// A squared speed above 0.2, about 0.45 units per second, counts as moving. An agent speed
		// above 2 plays run, and anything lower plays forward.
		if(_navMesh.velocity.sqrMagnitude > 0.2f) {
			if(_navMesh.speed > 2.0f) {
				_animator.SetBool(_runFlag, true);
				_animator.SetBool(_forwardFlag, false);
			} else {
				_animator.SetBool(_runFlag, false);
				_animator.SetBool(_forwardFlag, true);
			}
			_movement = true;
		} else {
			_animator.SetBool(_runFlag, false);
			_animator.SetBool(_forwardFlag, false);
			_movement = false;
		}

		if(!_navMesh.hasPath) {
			Vector3	forward = _transform.forward;
			if(_autoTarget == true) {
				if(_animator.GetBool(_attackFlag) == false && Vector3.Angle(forward, _idleDir.normalized) > 5.0f) {
					_animator.SetBool(_forwardFlag, true);
				} else {
					_animator.SetBool(_forwardFlag, false);
				}
			}
		}
	}

	/// <summary>
	/// Falls under gravity until grounded, then chases _player at speed 4. Within 3 units it halts
	/// on its own position and exits.
	/// </summary>
	IEnumerator RunTargetPlayer() {
		yield return null;

		while (!IsGrounded()) {
			Vector3 movement = Physics.gravity * Time.deltaTime;
			_collisionFlags = _controller.Move(movement);
			yield return null;
		}

		_navMesh.Resume();

		while(true) {
			_navMesh.SetDestination(_player.transform.position);
			_navMesh.speed = 4.0f;
			_navMesh.acceleration = 60.0f;
			
			// 초반에 가까워도 추적하는 문제 때문에..
			if(Vector3.Distance(_transform.position, _player.transform.position) < 3.0f) {
				_navMesh.SetDestination(_transform.position);
				_navMesh.speed = 0.0f;
				_navMesh.Stop(false);
				break;
			}
			_navMesh.enabled = true;
			
			yield return null;
		}

		_movement = false;
	}
	
	public override IEnumerator Dead() {
		_animator.SetBool(_deadFlag, true);
		if(_navMesh) {
			_navMesh.enabled = false;
		}
		yield return null;
	}

	/// <summary>
	/// Loops once per frame and holds every movement decision. kTargetPos starts at _target's
	/// position, or at the origin when there is no target.
	/// </summary>
	IEnumerator RunTargetPosition() {

		yield return null;

		if(_navMesh) {
			_navMesh.Resume();
		}
		
		Vector3 kTargetPos = Vector3.zero;
		if(_target) {
			kTargetPos = _target.position;
		}
	
		bool bSkillUse = false;
		float fDist = 0.0f;

		while(true) {

			bSkillUse = false;
			if(_attackInfo._skill && _attackInfo._skill._runningTime > 0.0f) {
				bSkillUse = true;
			}

			// A running skill that forbids movement pins the agent in place and keeps the attack
			// flag on.
			if(_attackInfo._skill && bSkillUse == true && _attackInfo._skill._movement == false) {
				_navMesh.SetDestination(_transform.position);
				_navMesh.speed = 0.0f;
				_animator.SetBool(_attackFlag, true);
			} else {
				_autoTarget = MonoSingleton<Zombie>.instance.GetAutoMode();
				
				if((_autoTarget == true || _bIsNPC == true) && isFeverMode == false) {
					if(_player) {
						fDist = Vector3.Distance(_transform.position, _player.transform.position);
					}
					
					// Beyond 3 units the agent regroups. Each OPC-tagged object gets a fan angle
					// from its order in the tag search: -30, 0, 30 and so on.
					if(fDist > 3.0f) {
						_retreat = false;
						
						GameObject[] opcObjects = GameObject.FindGameObjectsWithTag("OPC");
						Vector3 kPos = Vector3.zero;
						
						// 부족한 각을 채워준다.
						float fTargetAngle = 0.0f;
						float fAngle = -30.0f;
						foreach(GameObject obj in opcObjects) {
							if(obj == this.gameObject) {
								fTargetAngle = fAngle;
							}
							fAngle += 30.0f;
							kPos += obj.transform.position;
						}
						
						kPos /= opcObjects.Length;
						
						// The goal lies one unit from the player, toward the group's mean
						// position, turned by this object's fan angle.
						Vector3 kTagetDir = kPos - _player.transform.position;
						kTagetDir.y = 0.0f;
						kTagetDir.Normalize();								
						
						float sin = Mathf.Sin(fTargetAngle * Mathf.Deg2Rad);
						float cos = Mathf.Cos(fTargetAngle * Mathf.Deg2Rad);
						float tx = kTagetDir.x;
						float tz = kTagetDir.z;

						// Rotates the flat direction about the world up axis by fTargetAngle. At
						// 90 degrees, (0,0,1) becomes (1,0,0).
						kTagetDir.x = cos * tx + sin * tz;
						kTagetDir.z = cos * tz - sin * tx;
						
						_navMesh.SetDestination(_player.transform.position + kTagetDir * 1.0f);
						_navMesh.speed = 4.0f;
						_navMesh.acceleration = 60.0f;
						_navMesh.angularSpeed = 120.0f;
						_animator.SetBool(_attackFlag, false);
					} else {
						// npc를 쳐다보고 있다.
						if(_retreat == true) {
							// 현재 바라보고 있는 반대방향으로 물러난다.
							_retreat = false;
							// The backward step is 2 units, shortened to the hit distance when
							// Background geometry lies behind.
							int layerMask = 1 << LayerMask.NameToLayer("Background");
							Ray ray = new Ray(_transform.position, -_transform.forward);
							float fRetreatDist = 2.0f;
							
							RaycastHit hit;
							if(Physics.Raycast(ray, out hit, fRetreatDist, layerMask)) {
								fRetreatDist = hit.distance;
							}

							_retreatPos = _transform.position - _transform.forward * fRetreatDist;
							_navMesh.speed = 2.0f;
							_navMesh.SetDestination(_retreatPos);
							yield return null;
						}
						
						// A zero _retreatPos means no retreat is under way. During a retreat,
						// turning is disabled so the agent backs off still facing forward, and the
						// retreat ends once the agent has no path.
						if(_retreatPos == Vector3.zero) {
							// 정상적인 플레이
							_navMesh.angularSpeed = 120.0f;
							if(fDist > 1.5f) {
								_navMesh.speed = 2.0f;
								_navMesh.acceleration = 60.0f;
							} else {
								_navMesh.SetDestination(_transform.position);
								_navMesh.speed = 0.0f;
							}
						} else {
							_navMesh.angularSpeed = 0.0f;
							if(!_navMesh.hasPath) {
								_retreatPos = Vector3.zero;
								_navMesh.SetDestination(_transform.position);
								_navMesh.speed = 0.0f;
							}
						}
						
						// Picks the closest NPC-tagged object within 5 units. The agent turns
						// toward it at up to one full turn per second and attacks only once within
						// 5 degrees of facing it.
						GameObject[] npcObjects = GameObject.FindGameObjectsWithTag("NPC");
						GameObject targetNPC = null;
						float fMinDist = float.MaxValue;
						float fTargetDist = 0.0f;
						foreach(GameObject obj in npcObjects) {
							fTargetDist = Vector3.Distance(_transform.position, obj.transform.position);
							if(fTargetDist < 5.0f) {
								if(targetNPC == null) {
									targetNPC = obj;
									fMinDist = fTargetDist;
								} else if(fTargetDist < fMinDist) {
									targetNPC = obj;
									fMinDist = fTargetDist;
								}
							}	
						}
						
						if(targetNPC != null) {
							Vector3 kDir = _transform.forward;
							Vector3 kTagetDir = targetNPC.transform.position - _transform.position;
							kTagetDir.y = 0.0f;
							
							if(Vector3.Angle(kDir, kTagetDir.normalized) > 5.0f) {
								kDir = Vector3.RotateTowards(kDir, kTagetDir.normalized, 2.0f * Mathf.PI * Time.deltaTime, 1000.0f);
								kDir = kDir.normalized;
								_transform.rotation = Quaternion.LookRotation(kDir);
							} else {
								_animator.SetBool(_attackFlag, true);
							}
						} else {
							Vector3 kDir = _transform.forward;
							
							// With no NPC nearby, the agent turns toward a random flat idle
							// heading at 45 degrees per second and does not attack. A zero
							// _idleDir means no heading has been chosen yet.
							if(_idleDir == Vector3.zero || (Vector3.Angle(kDir, _idleDir.normalized) < 5.0f && Random.Range(0, 10) > 9)) {
								_idleDir.x = Random.Range(-1.0f, 1.0f);
								_idleDir.z = Random.Range(-1.0f, 1.0f);
								_idleDir.Normalize();
							}
							
							kDir = Vector3.RotateTowards(kDir, _idleDir, 45.0f * Mathf.Deg2Rad * Time.deltaTime, 1000.0f);
							kDir = kDir.normalized;
							_transform.rotation = Quaternion.LookRotation(kDir);
							_animator.SetBool(_attackFlag, false);
						}
					}
				} else if(_player) {
					fDist = Vector3.Distance(_transform.position, _player.transform.position);
					// In follow mode, beyond 2.5 units the agent chases a running player directly.
					// Otherwise it heads for _target if one is set, and while the player attacks
					// it remembers that spot in kTargetPos.
					if(fDist > 2.5f) {
						// run
						if(_pcController.IsRunning())
						{
							_navMesh.SetDestination(_player.transform.position);
							_navMesh.speed = 4.0f;
							_navMesh.acceleration = 60.0f;
							_animator.SetBool(_attackFlag, false);
						}
						else {				
							_navMesh.SetDestination(_target ? _target.position : _player.transform.position);
							_navMesh.speed = 4.0f;
							_navMesh.acceleration = 60.0f;
							_animator.SetBool(_attackFlag, false);
							
							if(_pcController.IsAttack()) {
								_movement = true;
								kTargetPos = _target ? _target.position : _player.transform.position;
							}
						}
					} else if(_pcController.IsAttack() || bSkillUse) {
						// idle
						_transform.rotation = Quaternion.LookRotation(_pcController.GetAttackDir());
						// Update also rewrites _movement every frame from the agent's velocity, so
						// walking on to kTargetPos depends on that value too.
						if(_movement) {
							_navMesh.SetDestination(kTargetPos);
							_navMesh.speed = 4.0f;
							_navMesh.acceleration = 60.0f;
						} else {
							_navMesh.SetDestination(_transform.position);
							_navMesh.speed = 0.0f;
						}
						
						_animator.SetBool(_attackFlag, true);
					} else {
						// navigation
						if(_navMesh) {
							_navMesh.SetDestination(_target ? _target.position : _player.transform.position);
							_navMesh.speed = 4.0f;
							_navMesh.acceleration = 60.0f;
							_animator.SetBool(_attackFlag, false);
						}
					}
				}
			}
			
			yield return null;
		}
	}

	
}
