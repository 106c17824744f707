/*
 * Drives a player character each frame from an on-screen joystick: the stick axes become a
 * camera-relative ground direction, and the character moves at a fixed speed that drops while
 * attacking or slowed, turning toward that direction. Update also adds energy on a timer, and Hit
 * rolls evasion and applies defense before passing damage to the base class. Death plays an
 * animation and deactivates the object; Revival reactivates it and runs a coroutine that hides the
 * renderers, spawns an effect and grants a short immunity. SetPosition raycasts a screen point
 * either to pick an NPC, which every living "OPC"-tagged character is then told to attack, or to
 * store a terrain point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PCController : PlayerController
{
	protected bool _moveRun;
	private enum E_MOTION
	{
		E_IDLE,
		E_FORWORD,
		E_LEFT,
		E_RIGHT,
		E_BACK,
		E_RUN,
	}

	/// <summary>
	/// When false, Update disables both pads, clears _isAttack and returns before any movement or
	/// energy gain; ActiveInput sets it.
	/// </summary>
	protected bool _moveAble = true;

	private Transform _cameraTran;

	private bool _attackKeyDown;
	private bool _attackStart;

	private Camera _camera;
	
	public float _AdditionHeal;
	
	private GameObject _CenterMark = null;
	
	public bool _Ismoving = false;
	
	public bool bAttack = false; // 공격어택이냐
	public bool bForciblyAttack = false;
	
	private float _ItemGetRange = 1f; 
	/// <summary>
	/// Accumulates deltaTime until it reaches genMaxTime (1.3 s), then one energy tick fires and it
	/// resets to zero.
	/// </summary>
	private float genCoolTime = 0f;
	private float genMaxTime = 1.3f;
	
	public AI_BASE _ai_base;
	
	private JoystickInput _movePad;
	private JoystickInput _attackPad;
	
	private GameObject _NPCTargeter;
	private GameObject _TargetNPC;
	
	Vector2 TouchPosition = Vector2.zero;
	Vector3 DPosition = Vector3.zero;
	
	/// <summary>
	/// Both masks are rebuilt from layer names on every SetPosition call before its raycasts use
	/// them.
	/// </summary>
	private int _layerMask_TERRAIN = -5;
	private int _layerMask_NPC = -5;
	
	private Camera m_camera = new Camera();
	
	public PCController()
	{
	
	}
	
	/// <summary>
	/// The facing that Update turns toward the stick direction, but only while bAttack is false.
	/// </summary>
	public Vector3 GetAttackDir()
	{
		return _moveDir;
	}
	
	public bool IsRunning()
	{
		return _moveRun;	
	}
	
	public bool IsAttack()
	{
		return _isAttack;
	}
	
	protected void Awake()
	{
		base.Awake();
		
		GameObject obj = GameObject.FindGameObjectWithTag("UI_CAMERA");
		if(obj) _camera = obj.camera;
		// Update uses this transform to make stick input relative to the main camera's view.
		_cameraTran = Camera.main.transform;
		
		_attackKeyDown = false;
		
		GameObject move_objt = null;
		// If no "moveJoystick" object exists, _movePad stays null and Update leaves both axes at
		// zero.
		move_objt = GameObject.Find("moveJoystick");
		
		if((bool)move_objt)
		{
			_movePad = move_objt.GetComponent<JoystickInput>();
		}
	}

	protected void Start()
	{
		base.Start();
		
		if(_navMesh) 
		{
			_navMesh.enabled = false;
			_navMesh.enabled = true;
		}
		
		_ai_base = GetComponent<AI_BASE>();
	}
	
	public GameObject CreateSquadArrow()
	{
		Object pfObj = Resources.Load("Prefab/SquadArea");
		
		_CenterMark = Instantiate(pfObj) as GameObject;
		if(_CenterMark != null)
		{
			return _CenterMark;
		}
		
		return null;
	}
	
	public void ActiveInput(bool bActive)
	{
		_moveAble = bActive;
	}
	
	public float GetItemgetRange()
	{
		return _ItemGetRange;
	}
	
	public float GetAdditionHeal()
	{
		float itemheal = gameObject.GetComponent<SquadInfo>().rorItemheal;
		// Percentage bonus from the SquadInfo component on the same object, e.g. _AdditionHeal 20
		// and rorItemheal 10 give 20 + 20*10*0.01 = 22.
		return _AdditionHeal + ((_AdditionHeal * itemheal) * 0.01f);
	}

	public override void Update()
	{
		base.Update();
		
		if(IsDead())
		{
			return;
		}
		
		if(!_moveAble)
		{
			if(_movePad)
				_movePad.enabled=false;

			if(_attackPad)
				_attackPad.enabled=false;

			if(_navMesh)
			{
				// With input locked, an agent that already has a path keeps following it;
				// otherwise it is stopped.
				if(_navMesh.hasPath)
					_navMesh.Resume();
				else
					_navMesh.Stop();
			}
			
			_isAttack = false;			
			return;
		}
		
		if(_movePad)
		_movePad.enabled=true;

		if(_attackPad)
		_attackPad.enabled=true;
		
		bool bSkillSetTarget = false;
		
		// A skill with positive _runningTime is active; its direction setting decides bAttack, and
		// a skill without _movement freezes stick input.
		if(_attackInfo)
		if(_attackInfo._skill)
		if(_attackInfo._skill._runningTime > 0.0f)
		{
			bSkillSetTarget = true;
		}
		
		float v = 0.0f;
        float h = 0.0f;
						
		if(_movePad)
		{
			h = _movePad._position.x;
			v = _movePad._position.y;			
		}
		
		Vector3 freepos = _transform.position;
		
		// Fever mode or the global move lock zeroes the axes, while gravity and energy gain still
		// run.
		if(isFeverMode || MonoSingleton<MainLogic>.instance.IsMoveLock)
		{
			v = 0.0f;
			h = 0.0f;
		}
		
		if(bSkillSetTarget)
		{
			if(_attackInfo._skill.GetSkillDir() == 0)//정면
			{
				bAttack = false;
			}else
			if(_attackInfo._skill.GetSkillDir() == 1)//전방
			{
				bAttack = true;
			}
			if(!_attackInfo._skill._movement)
			{
				v = 0.0f;
				h = 0.0f;
			}
		}
		PCController.E_MOTION eMot = PCController.E_MOTION.E_IDLE;
        	
		Vector3 forward = _cameraTran.TransformDirection(Vector3.forward);
		forward.y = 0;
		forward = forward.normalized;
		// The flattened forward turned 90° about Y: forward (0,0,1) gives right (1,0,0), so h = 1
		// moves toward the camera's right.
		Vector3 right = new Vector3(forward.z, 0, -forward.x);
		Vector3 dir = h * right + v * forward;
		
		
		if(IsGrounded())
		{
			// The else binds to the inner check, so _Ismoving is cleared only when players are
			// alive and the direction is zero.
			if(MonoSingleton<Zombie>.instance.AlivingPlayerNum > 0)
			if(dir != Vector3.zero)
			{
				if(_DType == ATTACKTYPE._LONGDISTANCE)
				{	
					_Ismoving = true;
					float fSpeed = 0.0f;
					
					if(!bAttack)
					{
						// 4 units/s normally and 2 while attacking, then halved while
						// fSpeedDownTime is positive: attacking and slowed gives 1 unit/s.
						fSpeed = 4.0f * Time.deltaTime;
					}else
					{
						fSpeed = 2.0f * Time.deltaTime;
					}
					
					if(fSpeedDownTime>0.0f)
						fSpeed *= 0.5f;
		
					Vector3 moveTo = transform.position;
					Vector3 moveToo = dir.normalized * fSpeed;
					// Position is written directly to the transform, so the CharacterController
					// applies gravity only if this step leaves the ground.
					transform.position = moveTo + moveToo;
					if(!IsGrounded())
					{
						moveToo = Physics.gravity * Time.deltaTime;
				    	_collisionFlags = _controller.Move(moveToo);
					}
		
					if(!bAttack)
					{
				    	// 2π rad/s caps turning at one full turn per second.
				    	_moveDir = Vector3.RotateTowards(_moveDir, dir.normalized, 6.2831855F * Time.deltaTime, 1000);
				    	_moveDir = _moveDir.normalized;
						_transform.rotation = Quaternion.LookRotation (_moveDir);
					}
				}else
				if(_DType == ATTACKTYPE._SHORTDISTANCE)
				{
					_Ismoving = true;
					float fSpeed = 0.0f;
					
					// Melee speed depends on the AI's attack-press flag rather than bAttack.
					if(!_ai_base._IsAttackPress)
					{
						fSpeed = 4.0f * Time.deltaTime;
					}else
					{
						fSpeed = 2.0f * Time.deltaTime;
					}
					
					if(fSpeedDownTime>0.0f)
						fSpeed *= 0.5f;
		
					Vector3 moveTo = transform.position;
					Vector3 moveToo = dir.normalized * fSpeed;
					transform.position = moveTo + moveToo;
					if(!IsGrounded())
					{
						moveToo = Physics.gravity * Time.deltaTime;
				    	_collisionFlags = _controller.Move(moveToo);
					}
		
					if(!bAttack)
					{
				    	_moveDir = Vector3.RotateTowards(_moveDir, dir.normalized, 6.2831855F * Time.deltaTime, 1000);
				    	_moveDir = _moveDir.normalized;
						_transform.rotation = Quaternion.LookRotation (_moveDir);
					}
				}
			}else
			{
				_Ismoving = false;
			}
		}else
		{
			// Airborne: only the gravity step is applied, so the stick cannot steer mid-air.
			Vector3 moveToo = Physics.gravity * Time.deltaTime;
		    _collisionFlags = _controller.Move(moveToo);
		}
		
		if(_navMesh)
		{
			if(eMot == PCController.E_MOTION.E_IDLE)
			{
				_navMesh.avoidancePriority = 1;
			}else
			{
				_navMesh.avoidancePriority = 50;
			}
		}
		
		if(GetEnergy() < GetMaxEnergy() && !_IsStand && !IsDead())
		{
			if(genCoolTime >= genMaxTime)
			{
				genCoolTime = 0;
				
				float energy = GetEnergy();
				// Each tick adds GetCritical() plus the passive REC stat, e.g. 3 + 2 gives +5
				// energy every 1.3 s, with a number shown 2 units above the character only when
				// positive.
				float recov = GetCritical();
				recov += MonoSingleton<MainLogic>.instance._passiveSkillStat.REC;
				energy += recov;
				SetEnergy(energy);
				
				Vector3 effectPos = transform.position;
				effectPos.y += 2;
	
                if(recov > 0)
                {
				    MonoSingleton<MainLogic>.instance.AddHealNum(effectPos, recov.ToString());
                }
			}else
			{
				genCoolTime += Time.deltaTime;
			}
		}		
	}
	
	public void SetPosition(Vector2 position)
	{
		m_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
		_layerMask_TERRAIN = (1 << LayerMask.NameToLayer("Background"));
		_layerMask_NPC = (1 << LayerMask.NameToLayer("NPC"));
		
		RaycastHit hit;
		
		// The NPC layer is tested first within 200 units; if neither ray hits, target and
		// DPosition stay unchanged.
		if(Physics.Raycast(m_camera.ScreenPointToRay(position), out hit, 200.0f, _layerMask_NPC))
		{
			attackAllAt(hit.collider.gameObject);
			_TargetNPC = hit.collider.gameObject;
		}else
		if(Physics.Raycast(m_camera.ScreenPointToRay(position), out hit, 200.0f, _layerMask_TERRAIN))
		{
			DPosition = hit.point;
			_TargetNPC = null;
		}
	}
	
	public override IEnumerator Dead()
	{
		DeadProcess();
		StartCoroutine(RunDeadAni());
		yield break;
	}
	
	protected override IEnumerator RunDeadAni()
	{
		_animator.SetBool("DEAD", true);
		
		if(_navMesh)
		{
		 	_navMesh.enabled = false;
		}
		
		// Three seconds after the death animation starts, the object is deactivated; Revival
		// reactivates it.
		yield return new WaitForSeconds(3.0f);
		gameObject.SetActive(false);
		yield return null;
	}	
	
	private IEnumerator RunRevival()
	{
		_animator.SetBool(_deadFlag, false);
		// Health refills and damage immunity starts before the renderers are hidden for the 1.3 s
		// effect, and immunity lasts 3 s after they reappear.
		_healthValue = _maxHealth;
		isNoDamege = true;
		
		if(_navMesh)
		{
			_navMesh.enabled = false;
		}
				
		Renderer[] meshes = gameObject.GetComponentsInChildren<Renderer>();
		foreach(Renderer render in meshes)
		{
			render.enabled = false;
		}
		
		Object resObj = Resources.Load("Prefab/fx/eff_resurrection");
		GameObject objFx = Instantiate( resObj ) as GameObject;
		objFx.transform.parent = transform;
		objFx.transform.localPosition = Vector3.zero;
		objFx.transform.localScale = Vector3.one;
		
		yield return new WaitForSeconds(1.3f);
		foreach(Renderer render in meshes)
		{
			render.enabled = true;
		}	
		_animator.SetBool("START", true);
		_animator.SetBool("START", false);
		yield return new WaitForSeconds(3.0f);
		isNoDamege = false;
		
		yield break;
	}
	
	public override void Revival()
	{
		base.Revival();
		
		gameObject.SetActive(true);
		
		// Stopping coroutines first cancels a pending RunDeadAni, whose delayed SetActive(false)
		// would otherwise hide the revived character.
		StopAllCoroutines();
		
		StartCoroutine(RunRevival());
	}
	
	private void InitNPCTarget()
	{
		Object pfObj = Resources.Load("Prefab/NPCTargeter");
		_NPCTargeter = Instantiate(pfObj) as GameObject;
		// Created hidden; SetNPCTarget shows it only over a living target.
		_NPCTargeter.SetActive(false);
	}
	
	private void SetNPCTarget()
	{
		if(_TargetNPC != null)
		{
			if(_NPCTargeter != null)
			{
				CharController cha = _TargetNPC.GetComponentInChildren<CharController>();
				
				if(cha && cha.ai && !cha.ai.isDead())
				{
					Vector3 local_pos = _TargetNPC.transform.position;
					
					local_pos = MonoSingleton<GameCamera>.instance.camera.WorldToViewportPoint(local_pos);
					
					// The marker point 2.5 units above the NPC goes from game-camera viewport
					// space into UI-camera world space at depth 1.
					Vector3 effectPos = _TargetNPC.transform.position + new Vector3(0.0f, 2.5f, 0.0f);
					effectPos = MonoSingleton<GameCamera>.instance.camera.WorldToViewportPoint(effectPos);
					
					effectPos.z = 1;
					
					Camera uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
					
					effectPos = uiCamera.ViewportToWorldPoint(effectPos);
					
					// The w = 0 vector drops translation, so only the UI camera's rotation and
					// scale are applied to the point.
					_NPCTargeter.transform.localPosition = uiCamera.transform.worldToLocalMatrix * new Vector4(effectPos.x, effectPos.y, effectPos.z, 0);
					_NPCTargeter.transform.parent = uiCamera.transform.GetChild(0);

					_NPCTargeter.transform.localScale = new Vector3(50,50,50);
					
					_NPCTargeter.SetActive(true);
				}else
				{
					_NPCTargeter.SetActive(false);	
				}
			}
		}else
		{
			_NPCTargeter.SetActive(false);
		}
	}

	public override bool Hit(float fPower, float fDelay, bool bCritical)
	{
		// An immune hit returns true just as an evaded one does.
		if(isNoDamege)
		{
			return true;
		}
		
		int nEvade = GetAttck();
		nEvade += MonoSingleton<MainLogic>.instance._passiveSkillStat.EVA - _passiveEVA;
		// Random.Range(0, 100) yields 0 to 99 and the test is <=, so nEvade 10 evades on 11 of 100
		// rolls and nEvade 0 still evades on a roll of 0.
		if(Random.Range(0, 100) <= nEvade)
		{
			Vector3 missEffectPos = transform.position;
			missEffectPos.y += 1;
			MonoSingleton<MainLogic>.instance.AddMissEffect(missEffectPos, "MISS");

			return true;
		}
		
		int nDefense = MonoSingleton<MainLogic>.instance._passiveSkillStat.DEF - _passiveDEF;
		
		// Defense works as a percentage: power 100 with GetDefense() 20 and nDefense 5 leaves 100
		// - 25 = 75.
		float fpower = fPower-((fPower*(GetDefense() + nDefense))*0.01f);
		
		return base.Hit(fpower, fDelay, bCritical);
	}
	
	private void attackAllAt(GameObject target)
	{
		CharController ch = target.GetComponentInChildren<CharController>();
		
		if(ch && ch.ai && !ch.ai.isDead())
		{
			// Only when the clicked target is a living character is every living OPC retargeted to
			// it.
			GameObject[] objects = GameObject.FindGameObjectsWithTag("OPC");
			
			foreach(GameObject obj in objects)
			{
				CharController cha = obj.GetComponentInChildren<CharController>();
				
				if(cha && cha.ai && !cha.ai.isDead())
				{
					cha.ai.ChangeAttackTarget(target);	
				}
			}
			Debug.Log("Attack All At - " + target);
		}
	}
	
	public float _lengthMultiCheck = 3.0f;		
}
