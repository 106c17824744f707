/*
 * Runs a melee skill in two cooperating parts. RunSkill stops the player AI and starts the Skill
 * coroutine, which chases the current target, sets the animator flag, waits, then spawns a ghost
 * effect on the target. Update reads the shared _bRunning and _bStart flags each frame. While
 * _bStart is true, it keeps the skill layer at full weight, shows the sub weapon and calls its
 * Attack. Once the coroutine clears _bStart, Update restores the AI, the layer weight and the main
 * weapon, and clears _bRunning.
 */
using UnityEngine;
using System.Collections;

public class Skill_Slice : SkillObject
{
	protected Animator _animator;
	private AttackAnimation _attackInfo;
	private PlayerController _playerController;

	// 스킬이 실행중인지
	private bool _bRunning 		= false;
	private bool _bStart		= false;
	/// <summary>
	/// Stays -1 when no animator layer is named "SKILL_SLICE", and Update then leaves layer weights
	/// untouched.
	/// </summary>
	private int _index			= -1;
	
	// Use this for initialization
	void Start () 
	{
		base.Start();
		_animator 		= _gameObject.GetComponent<Animator>();
		_attackInfo 	= _gameObject.GetComponent<AttackAnimation>();
		_playerController = _gameObject.GetComponent<PlayerController>();
		if(_animator != null)
		{
			for(int i = 0; i < _animator.layerCount; ++i)
			{
				if(_animator.GetLayerName(i) == "SKILL_SLICE")
				{
					_index = i;
					break;
				}
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		if(_bRunning)
		{
			if(!_bStart)
			{
				_playerController.StartAI();
				_bRunning 				= false;
				_runningTime 			= 0.0f;
				if(_index != -1)
				{
					_animator.SetLayerWeight(_index, 0);
				}

				_animator.SetBool("SKILL_9", false);

				_attackInfo.GetMainWeapon().gameObject.SetActive(true);
				_attackInfo.GetSubWeapon().gameObject.SetActive(false);
			}
			else
			{
				if(_index != -1)
				{
					_animator.SetLayerWeight(_index, 1);
				}

				_attackInfo.GetMainWeapon().gameObject.SetActive(false);

				// A throwaway copy supplies the local angles, position, rotation and scale given
				// to the sub weapon after it moves under the main weapon's parent.
				Transform atkInfo = Instantiate(_attackInfo.GetSubWeapon().transform) as Transform;
				_attackInfo.GetSubWeapon().transform.parent = _attackInfo.GetMainWeapon().transform.parent;
				_attackInfo.GetSubWeapon().gameObject.SetActive(true);
				_attackInfo.GetSubWeapon().transform.localEulerAngles = atkInfo.localEulerAngles;
				_attackInfo.GetSubWeapon().transform.localPosition = atkInfo.localPosition;
				_attackInfo.GetSubWeapon().transform.localRotation = atkInfo.localRotation;
				_attackInfo.GetSubWeapon().transform.localScale = atkInfo.localScale;

				_attackInfo.GetSubWeapon().Attack();

				Destroy(atkInfo.gameObject);
			}
		}
	}
	
	public override void RunSkill()
	{
		base.RunSkill();
		_playerController.StopAI();
		_runningTime 			= 0.467f;
		StartCoroutine(Skill());
		_bRunning 				= true;
		// Keeps Update in its attack branch until the coroutine sets this false.
		_bStart					= true;
	}
	
	IEnumerator Skill()
	{
		float fDist = float.MaxValue;
		
		// A lower NavMeshAgent priority value wins avoidance, so the player pushes through while
		// approaching; 50 is restored after the wait.
		_playerController.GetNav().avoidancePriority = 1;

		if(_playerController != null)
		{
			if(_playerController.GetTarget() != null)
			{
				// 범위안에 들어올 테스트
				while(fDist > 2.0f)
				{
					if(_playerController.GetTarget() == null)
						break;
					Transform opc1 = _playerController.GetTarget().transform.FindChild("OPC1");
					Transform opc2 = _playerController.GetTarget().transform.FindChild("OPC2");
					Transform opc3 = _playerController.GetTarget().transform.FindChild("OPC3");
					// Averages four points with equal weight, e.g. x values 0, 2, 4, 6 give 12 *
					// 0.25 = 3.
					Vector3 center  = ((_playerController.GetTarget().transform.position + opc1.position + opc2.position + opc3.position) * 0.25f);
					
					fDist 			= Vector3.Distance(_attackInfo.gameObject.transform.position, center);
					
					if(fDist > 2.0f)
					{
						_playerController.SetDestination(center, 6.0f);
					}
					
					yield return null;
				}
			}
		}
		
		_animator.SetBool("SKILL_9", true);
		
		yield return new WaitForSeconds(1.8f);
		
		_playerController.GetNav().avoidancePriority = 50;

		// A target lost during the wait ends the skill without the effect.
		if(_playerController.GetTarget() == null)
		{
			_bStart 	= false;
			yield break;
		}

		Transform atk1 = _playerController.GetTarget().transform.FindChild("OPC1");
		Transform atk2 = _playerController.GetTarget().transform.FindChild("OPC2");
		Transform atk3 = _playerController.GetTarget().transform.FindChild("OPC3");
		Vector3 atkCenter  = ((_playerController.GetTarget().transform.position + atk1.position + atk2.position + atk3.position) * 0.25f);
		
		GameObject effect = Resources.Load("Prefab/pc/PlayerGhost") as GameObject;
		GameObject effectClon = MonoBehaviour.Instantiate(effect) as GameObject;
		effectClon.transform.localPosition = atkCenter;
		effectClon.transform.localRotation = _attackInfo.gameObject.transform.rotation;
		_bStart 	= false;
		
		// The ghost effect lives two seconds.
		yield return new WaitForSeconds(2.00f);
		
		Destroy(effectClon);
	}
	public override void Attack()
	{
	}

	public override void StopAttack()
	{
	}
}
