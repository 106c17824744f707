/*
 * Drives an upper-body attack layer on the Animator and the main weapon's fire and reload cycle.
 * Start finds the layer named ATTACKLAYER and gathers the child weapons and skill. Each frame,
 * Update reads the attack flag from PlayerController and ramps a blend timer toward _totaltime. It
 * sets the layer weight from that timer and starts the Attack coroutine once the layer is fully
 * blended in. Whenever the blend is partial, a skill is running or the attack ends, it stops the
 * coroutine and the weapon. eventFire and eventHit make the main weapon shoot or apply a hit, and
 * a LineRenderer, when present, draws an aim line for the Player-tagged object.
 */
using UnityEngine;
using System.Collections;

public class AttackAnimation : MonoBehaviour {

	protected Animator			_animator;
	/// <summary>
	/// A value of -1 means no ATTACKLAYER layer was found, and Update and eventFire then skip all
	/// attack handling.
	/// </summary>
	private int					_attackLayerIndex = -1;
	private string				_attackLayerName = "ATTACKLAYER";

	/// <summary>
	/// The non-zero default keeps the division in GetWeight defined when no attack layer exists.
	/// Start and ResetAni raise it to 0.2 seconds once the layer is found.
	/// </summary>
	public float				_totaltime = 0.01f;
	public float				shootTime;
	public AnimationClip		reloadClip;
	/// <summary>
	/// Grows by deltaTime up to _totaltime while attacking. The layer weight is blend divided by
	/// total, so 0.1 of 0.2 gives a weight of 0.5.
	/// </summary>
	private float				_blendtime = 0.0f;

	private int					_attackID			= -1;
	private int					_deadID				= -1;
	private bool				_attack				= false;
	/// <summary>
	/// True while the Attack coroutine runs, so Update never starts it twice.
	/// </summary>
	private bool				_weaponAttack		= false;

	public Transform 			_equipPos1;
	public Transform 			_equipPos2;
	private WeaponObject		_weapon1;
	private WeaponObject		_weapon2;
	public SkillObject			_skill;
	public Transform			_shotPos;

	private PlayerController	_pcController;
	private float				_reloadTime			= 1.0f;
	private LineRenderer		_lineRender;
	private float				_preAttackTime		= 0.0f;

	public PlayerController player {
		get { return _pcController; }
		set { _pcController = value; }
	}
	
	void Awake () {
		_lineRender = GetComponent<LineRenderer>();
	}

	void Start () {
		_animator = GetComponent<Animator>();
		if(_animator) {
			for(int i = 0; i < _animator.layerCount; ++i) {
				if(_animator.GetLayerName(i) == _attackLayerName) {
					_attackLayerIndex = i;
					_totaltime = 0.2f;

					_attack = false;
					_attackID = Animator.StringToHash("ATTACKLAYER.ATTACK");
					_deadID = Animator.StringToHash("DEAD");
					break;
				}
			}
		}
		
		// 무기 착용
		WeaponObject[] objList = GetComponentsInChildren<WeaponObject>();
		// A left-mounted weapon becomes the main weapon and supplies the reload time, and a
		// right-mounted one becomes the sub weapon. A later weapon on the same mount replaces an
		// earlier one.
		foreach(WeaponObject obj in objList) {
			if(obj.GetMount() == (int)WEAPONMOUNT.LEFT) {
				_weapon1 = obj;
				_reloadTime = _weapon1.reloadTime;
			} else if(obj.GetMount() == (int)WEAPONMOUNT.RIGHT) {
				_weapon2 = obj; 
			}
			obj._player = GetComponent<CharController>();
		}
		
		_skill = GetComponentInChildren<SkillObject>();
		_pcController = GetComponent<PlayerController>();
	}
	
	public void ResetAni() {
		if(_animator) {
			for(int i = 0; i < _animator.layerCount; ++i) {
				if(_animator.GetLayerName(i) == _attackLayerName) {
					_attackLayerIndex = i;
					_totaltime = 0.2f;
					
					_attack = false;
					_attackID = Animator.StringToHash("ATTACKLAYER.ATTACK");
					break;
				}
			}
		}
	}

	/// <summary>
	/// Unlike Start, a weapon with mount NONE is also taken as the main weapon, and _reloadTime is
	/// left unchanged.
	/// </summary>
	public void ResetEquip(CharController player) {
		WeaponObject[] objList = GetComponentsInChildren<WeaponObject>();
		foreach(WeaponObject obj in objList) {
			if(obj.GetMount() == (int)WEAPONMOUNT.LEFT) {
				_weapon1 = obj;
			} else if(obj.GetMount() == (int)WEAPONMOUNT.RIGHT) {
				_weapon2 = obj; 
			} else if(obj.GetMount() == (int)WEAPONMOUNT.NONE) {
				_weapon1 = obj;
			}
			obj._player = player;
		}
	}

	public void ResetEquip() {
		ResetEquip(GetComponent<CharController>());
	}
	
	public void ResetSkill() {
		_skill = GetComponentInChildren<SkillObject>();
	}

	/// <summary>
	/// Fires only while the ATTACK parameter is on, the controller exists and is alive, and the
	/// attack layer is in its ATTACK state. The value of n is ignored.
	/// </summary>
	public void eventFire(int n) {
		if(!_animator || !_animator.GetBool("ATTACK"))
			return;

		if(!_pcController || _pcController.IsDead())
			return;

		if(_attackLayerIndex == -1 || _animator.GetCurrentAnimatorStateInfo(_attackLayerIndex).nameHash != _attackID)
			return;

		if(_weapon1) {
			if(_shotPos) {
				_weapon1.Attack(_shotPos.position, transform.rotation, 100.0f);
			} else {
				_weapon1.Attack(transform.localRotation, 100.0f);
			}
		}
	}

	public void eventHit(int n) {
		if(_weapon1) {
			_weapon1.EventAttack(n);
		}
	}

	void Update () {

		// 펑션의 비행 방향 표시선
		if(_lineRender && _shotPos != null) {
			if(_weaponAttack && _weapon1.IsReload() == false && gameObject.tag == "Player") {
				_lineRender.enabled = true;
				_lineRender.SetPosition(0, _shotPos.transform.position);

				Ray ray = new Ray(_shotPos.transform.position, transform.forward);
        		RaycastHit hit;
	        	int layerMask = 1 << LayerMask.NameToLayer("Background") | 1 << LayerMask.NameToLayer("NPC") | 1 << LayerMask.NameToLayer("PROB");
				float fDist = 10000.0f;

				if(Physics.Raycast(ray,out hit, Mathf.Infinity, layerMask)) {
					fDist = hit.distance;
				}

				// The drawn segment is a fixed 2.5 units from the shot position along the body's
				// forward axis.
				fDist = 2.5f;
				_lineRender.SetPosition(1, _shotPos.transform.position + transform.forward * fDist);
			} else {
				_lineRender.enabled = false;
			}
		}


		
		if(_animator && _attackLayerIndex >= 0) {
			_attack = false;
			if(_pcController) {
				_attack = _pcController.GetAttackAniFlag();
			}
			
			bool isReload = false;
			if(_weapon1) {
				isReload = _weapon1.IsReload();
			}
			
			if(_animator.GetBool(_deadID) == true) {
				_attack = false;
				isReload = false;
			}
			
			// 재장전이 우선이다.
			bool attack = false;
			bool skill = false;

			// An active skill overrides normal attacks. The layer stays up only while the skill
			// allows movement and the attack flag is on, and in that case the skill's Attack runs
			// every frame.
			if(_skill && _skill._runningTime > 0.0f) {
				if(_skill._movement == true && _attack == true) {
					attack = true;
					_skill.Attack();
				} else {
					attack = false;
				}
				skill = true;
			} else if(_attack || isReload) {
				attack = true;
			}

			// At 60 frames per second the 0.2-second ramp takes about 12 frames, and the weapon
			// coroutine starts only after that.
			if(attack) {
				if(_blendtime < _totaltime) {
					_blendtime += Time.deltaTime;
					if(_blendtime > _totaltime) {
						_blendtime = _totaltime;
					}
				}
				
				if(!skill) {
					if(_blendtime >= _totaltime) {
						if(_attack || isReload) {
							if(_weaponAttack == false) {
								_weaponAttack = true;
								StartCoroutine("Attack");
							}
						}
					} else {
						if(_weaponAttack == true) {
							StopCoroutine("Attack");
							_weaponAttack = false; 
						}
						if(_weapon1) {
							_weapon1.Stop();
						}
					}
				} else {
					if(_weaponAttack == true) {
						StopCoroutine("Attack");
						_weaponAttack = false; 
					}
					if(_weapon1) {
						_weapon1.Stop();
					}
				}				
			} else {
				if(_weaponAttack == true) {
					StopCoroutine("Attack");
					_weaponAttack = false; 
				}
				if(_weapon1) {
					_weapon1.Stop();
				}

				// Releasing the attack resets the blend at once, so the layer weight jumps to zero
				// rather than fading out.
				_blendtime = 0.0f;
			}

			_animator.SetLayerWeight(_attackLayerIndex, _blendtime/_totaltime);
		}
	}
	
	public WeaponObject GetMainWeapon() {
		return _weapon1;
	}
	
	public WeaponObject GetSubWeapon() {
		return _weapon2;
	}

	public float GetWeight() {
		return _blendtime/_totaltime;
	}


	/// <summary>
	/// Started by name so Update can stop it by name. When the main weapon must reload, it raises
	/// RELOAD and waits until the layer enters ATTACKLAYER.RELOAD, then lowers the flag so the
	/// state does not repeat. After waiting for the layer to leave that state, it clears the
	/// weapon's reload flag.
	/// </summary>
	IEnumerator Attack() {
		if(_weapon1 && _weapon1.IsReload()) {
			if(_animator != null) {
				_animator.SetBool("RELOAD", true);
				while(_animator.GetCurrentAnimatorStateInfo(_attackLayerIndex).nameHash != Animator.StringToHash("ATTACKLAYER.RELOAD")) {
					yield return null;
				}
				
				_animator.SetBool("RELOAD", false);
				while(_animator.GetCurrentAnimatorStateInfo(_attackLayerIndex).nameHash == Animator.StringToHash("ATTACKLAYER.RELOAD")) {
					yield return null;
				}
			}
			_weapon1.SetReload(false);
		}
		_weaponAttack = false;
	}
}
