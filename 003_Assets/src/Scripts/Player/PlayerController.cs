/*
 * Runs a squad-member character on top of CharController, adding a health gauge, navigation, timed
 * buffs, damage rules and a standby state. Awake builds a "GagePos" anchor and a gauge under the
 * scene's "GAME_OBJECT_LABEL" root, and Start sets the gauge icon and makes sure a NavMeshAgent
 * exists. Update then keeps the gauge's fill and visibility in step with energy. Hit rolls a miss
 * chance, reduces power by defense and hands the rest to the base class. SetSquardStand parks a
 * member far above the map, OnSally brings it back beside the "Player"-tagged object for a while,
 * and ChangeLeader promotes it. _hitMeshes and _orgMaterials are indexed together wherever the hit
 * flash is undone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PlayerController : CharController
{
	public enum ATTACKTYPE
	{
		_NONE					= 0,
		_LONGDISTANCE		= 1,
		_SHORTDISTANCE	= 2
	};
	protected enum E_ATTACK_MODE{
		E_ATTACK_MANUAL = 0,
		E_ATTACK_AUTO,
		E_ATTACK_SEMIAUTO
	}

	/// <summary>
	/// Update subtracts Time.deltaTime only while this is positive, so it can end slightly below
	/// zero: 0.01 minus a 0.016 frame leaves -0.006, and counting then stops.
	/// </summary>
	public float fSpeedDownTime = 0;

	public AttackAnimation _attackInfo;
	/// <summary>
	/// These three flags are switched on and off by the timed coroutines NoDamegeMode, ROF_UP and
	/// FeverMode.
	/// </summary>
	protected bool	isNoDamege = false;
	protected bool	isROF_UP = false;	
	protected bool	isFeverMode = false;
	
	protected Vector3 _moveDir;
	private GameObject _objectLabelUI;
	protected GameObject _gageObject;
	protected GameObject _RangeObject;
	public SquadInfo _ReaderInfo;
	public AudioClip _DeadSound;
	public int	_passiveATK;
	public int	_passiveDEF;
	public int	_passiveEVA;
	public int	_passiveREC;
	public ATTACKTYPE _DType;
	/// <summary>
	/// Local height of the GagePos anchor above the character's root; the gauge follows that
	/// anchor.
	/// </summary>
	private float maxHeight = 2.5f;
	/// <summary>
	/// While true, Update returns before anything else and both Hit overloads skip damage.
	/// </summary>
	public bool _IsStand = false;
	public float _SoundVolume = 1.0f;

	#region Public interface
	public bool NoDamege		{ get { return isNoDamege; }  set { isNoDamege = value; } }
	public bool IsROF_UP		{ get { return isROF_UP;   } }
	public bool IsFeverMode		{ get { return isFeverMode; } }
	#endregion
		

	/// <summary>
	/// Creates the gauge only when the label root is found and no gauge exists yet, so without
	/// "GAME_OBJECT_LABEL" the character has no gauge.
	/// </summary>
	protected void Awake()
	{
		base.Awake();

		_attackInfo = GetComponent<AttackAnimation>();

		_forwardFlag = Animator.StringToHash( "FORWARD" );
		_backFlag = Animator.StringToHash( "BACK" );
		_runFlag = Animator.StringToHash( "RUN" );
		
		// <! Gage 연결
		if( _objectLabelUI == null )
		{
			_objectLabelUI = GameObject.Find( "GAME_OBJECT_LABEL" );
		}
		if( _objectLabelUI != null )
		{
			if( _gageObject == null )
			{
				GameObject gageObject = new GameObject();
				gageObject.name = "GagePos";
				Transform gagePosTransform = gageObject.transform;
				// The parent is set before localPosition so the offset is measured from the
				// character; the world-zero assignment is then overwritten.
				gagePosTransform.parent = transform;
				gagePosTransform.position = Vector3.zero;
				gagePosTransform.localPosition = new Vector3(0.0f, maxHeight, 0.0f);
				gageObject.SetActive(true);

				Transform gageRootTr = transform.FindChild("GagePos");

				if (gageRootTr != null)
                {
					GameObject LoadResource = Resources.Load( "Prefab/ui/CharactergageUI" ) as GameObject;
					
					_gageObject = Instantiate( LoadResource ) as GameObject;
					
					// The gauge lives under the UI root, not the character, so destroying the
					// character does not remove it; OnDestroy does that by hand.
					_gageObject.transform.parent = _objectLabelUI.transform;
					_gageObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);	
					_gageObject.GetComponent<ObjectLabel>()._target = gageRootTr;

					// The first visibility matches the current dead state; Update keeps it in sync
					// afterwards.
					if (IsDead() == false)
						_gageObject.SetActive( true );
					else
						_gageObject.SetActive( false );
				}
			}
		}
		// !>
	}

	/// <summary>
	/// Uses an existing NavMeshAgent or adds one, so navigation calls below find an agent once
	/// Start has run.
	/// </summary>
	protected void Start()
	{
		base.Start();

		if( _navMesh == null )
		{
			_navMesh = gameObject.GetComponent<NavMeshAgent>();
			if (_navMesh == null)
			{
				_navMesh = gameObject.AddComponent<NavMeshAgent>();
			}
		}

		if(_gageObject)
			_gageObject.GetComponent<CharactergageUI>().SetGageUI( "character_blood", true , GetClassSpriteName());
	}

	void OnDestroy()
	{
		// Puts back the original materials in case the object goes away during the 0.1 second hit
		// flash.
		for(int i=0; i<_hitMeshes.Length; i++)
		{
			_hitMeshes[i].sharedMaterial = _orgMaterials[i];
		}

		if (_gageObject)
		{
			Destroy(_gageObject);
			_gageObject = null;
		}
	}

	protected void OnEnable()
	{
		// A coroutine stopped here never runs its reset step, so a buff flag it had set keeps its
		// current value.
		StopAllCoroutines();

		if(_navMesh)
			_navMesh.enabled = true;
	}

		
	// ******************************************************************************************
	public virtual GameObject GetTarget()
	{
		return null;	
	}

	/// <summary>
	/// Own attack plus the global passive-skill bonus held by MainLogic.
	/// </summary>
	public override int GetAttck()
	{
		return _attackValue + MonoSingleton<MainLogic>.instance._passiveSkillStat.ATK;
	}

	public override float GetDefense()
	{
		return _defenseValue + MonoSingleton<MainLogic>.instance._passiveSkillStat.DEF;
	}

	public override float GetMaxEnergy()
	{
		return _maxHealth;
	}

	/// <summary>
	/// Reports false when no agent is present.
	/// </summary>
	public virtual bool HasPath()
	{
		if( _navMesh )
			return _navMesh.hasPath;
		return false;
	}

	public NavMeshAgent GetNav()
	{
		return _navMesh;
	}

	public virtual void SetDestination(Vector3 kPos, float fSpeed)
	{
		if( _navMesh )
		{
			// Resume restarts an agent that may have been stopped earlier.
			_navMesh.SetDestination( kPos );
			_navMesh.speed = fSpeed;
			_navMesh.Resume();
		}
	}

	string GetClassSpriteName()
	{
		string  fileName = string.Empty;
		// Reads the job id from the CharTable row keyed by UID; ids 1 to 5 pick an icon, and any
		// other id leaves fileName as it was initialised.
		int ClassChar = CSVLoader<CharTable>.instance.GetData()[UID].job_Id;
		switch(ClassChar)
		{
		case 1:
			fileName = "icon_a_dealer";
			break;
		case 2:
			fileName = "icon_b_dealer";
			break;
		case 3:
			fileName = "icon_tank";
			break;
		case 4:
			fileName = "icon_healer";
			break;
		case 5:
			fileName = "icon_supporter";
			break;
		}

		return fileName;

	}

	public virtual void StopAI()
	{
		// The materials are reset before the AI stops so the character does not stay in the hit
		// colour.
		for(int i=0; i<_hitMeshes.Length; i++)
		{
			_hitMeshes[i].sharedMaterial = _orgMaterials[i];
		}
		
		gameObject.GetComponent<AI_BASE>().StopAI();
	}
	
	public virtual void StartAI()
	{
	}

	/// <summary>
	/// Only multiplayer sends a revival message with _nID; other modes do nothing here.
	/// </summary>
	public virtual void Revival()
	{
		E_PLAY_MODE mode = MonoSingleton<Zombie>.instance.GetPlayMode();

		if( mode == E_PLAY_MODE.E_PLAY_MULTIPLAY )
		{
			PhotonProtocol.instance.SendCharRevival( _nID );
		}
	}
	
	public override void Update()
	{
        if (_IsStand == true)
            return;

        base.Update();


        if (fSpeedDownTime > 0)
        {
            fSpeedDownTime -= Time.deltaTime;
        }        

		if( IsDead() == false )
		{
			if( _gageObject )
			{
				_gageObject.SetActive( true );

				UISprite background = _gageObject.GetComponent<CharactergageUI>().Foreground.GetComponent<UISprite>();
				
				// Example: 30 energy out of 120 gives a fill of 0.25.
				background.fillAmount = GetEnergy() / GetMaxEnergy();
			}
		}
		else
		{

			if( _gageObject )
				_gageObject.SetActive( false );
		}
	}

	/// <summary>
	/// Attaches to the fire point of whichever weapon, main first, shares the skill's weapon type,
	/// and uses _equipPos1 when neither matches or the fire point is null.
	/// </summary>
	public void AddSkill(GameObject kSkill)
	{
		if( _attackInfo == null )
		{
			init();
		}
		
		if( _attackInfo )
		{
			SkillObject kSkillObject = kSkill.GetComponent<SkillObject>();
			if( kSkillObject )
			{
				Transform kAttach = _attackInfo._equipPos1;
				if( _attackInfo.GetMainWeapon() && _attackInfo.GetMainWeapon().GetWeaponType() == kSkillObject.GetWeaponType() )
				{
					kAttach = _attackInfo.GetMainWeapon().GetFirePos();
				}
				else if( _attackInfo.GetSubWeapon() && _attackInfo.GetSubWeapon().GetWeaponType() == kSkillObject.GetWeaponType() )
				{
					kAttach = _attackInfo.GetSubWeapon().GetFirePos();
				}
				if( kAttach == null )
				{
					kAttach = _attackInfo._equipPos1;
				}

				kSkillObject._gameObject = gameObject;

				// The local transform is reset so the skill sits exactly on the attach point, and
				// ResetSkill is called only after it is in place.
				kSkill.transform.parent = kAttach;
				kSkill.transform.localPosition = Vector3.zero;
				kSkill.transform.localRotation = Quaternion.identity;
				kSkill.transform.localScale = Vector3.one;
				_attackInfo.ResetSkill();
			}
		}
	}
	/// <summary>
	/// Must be started with StartCoroutine; the effect is parented 0.1 above the character and is
	/// not removed here.
	/// </summary>
	public IEnumerator NoDamegeMode( float fDelay )
    {
		GameObject effect = MonoSingleton<EffectPoolManager>.instance.Instantiate( "eff_aspirin" );
		
		effect.transform.parent = transform;
		effect.transform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
		effect.transform.localScale = Vector3.one;
		isNoDamege = true;

		yield return new WaitForSeconds( fDelay );

		isNoDamege = false;
    }

	public IEnumerator ROF_UP( float fDelay )
    {
		GameObject effect = MonoSingleton<EffectPoolManager>.instance.Instantiate( "eff_adrenalin_pill" );
		
		effect.transform.parent = transform;
		effect.transform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
		effect.transform.localScale = Vector3.one;

		isROF_UP = true;

		yield return new WaitForSeconds( fDelay );

		isROF_UP = false;
    }

	public IEnumerator FeverMode( float fDelay )
    {
		isFeverMode = true;

		yield return new WaitForSeconds( fDelay );

		isFeverMode = false;
    }

	#region	RunDead Animation Part
	public void RunDead()
	{
		StartCoroutine( RunDeadAni() );
	}

	#endregion
	
	/// <summary>
	/// Order matters: standby and no-damage return before the miss roll, so those states also show
	/// no miss effect.
	/// </summary>
	public override bool Hit( float fPower, float fDelay, bool bCritical )
	{
		if( IsStand() ){
			return true;
		}

		if( isNoDamege )
		{
			return true;
		}
		
		int APoint = base.GetAttck();
		// Random.Range with ints gives 0 to 99, so a base attack of 10 misses on 0 to 10, an 11 in
		// 100 chance; the passive bonus in GetAttck is not included.
		int iEva = UnityEngine.Random.Range(0, 100);
		if( iEva <= APoint )
		{
			Vector3 pos = transform.position;
			pos.y += 1.0f;
			
			MonoSingleton<MainLogic>.instance.AddMissEffect( pos, "MISS" );

			return true;
		}

		MonoSingleton<GameEffectUI>.instance.Hit();
		// Defense is a percentage: power 50 with defense 20 becomes 50 - 10 = 40.
		float Evasion = fPower - (fPower * GetDefense() * 0.01f);
		
		return base.Hit( Evasion, fDelay, bCritical );
	}	

	/// <summary>
	/// After the optional delay, swaps every hit mesh to _hitMaterial for 0.1 seconds, restores the
	/// originals and clears _isHit.
	/// </summary>
	protected override IEnumerator Hit( float fDelay )
	{
		if( IsStand() ){
			yield return null;
		}

		if( isNoDamege == false )
		{
			if( fDelay > 0 )
			{
				yield return new WaitForSeconds( fDelay );
			}

			MonoSingleton<GameEffectUI>.instance.Hit();

			for(int i=0; i<_hitMeshes.Length; i++)
			{
				_hitMeshes[i].sharedMaterial = _hitMaterial;
			}

			yield return new WaitForSeconds(0.1f);

			for(int i=0; i<_hitMeshes.Length; i++)
			{
				_hitMeshes[i].sharedMaterial = _orgMaterials[i];
			}

			_isHit = false;
		}
		yield return null;
	}

	/// <summary>
	/// Looks for the Animator on obj, then in its children, and returns null if neither has one. A
	/// controller that fails to load leaves the current one in place, and unlisted codes get the
	/// default controller.
	/// </summary>
	public static Animator SetPlayerAni( GameObject obj, int charCode )
	{
		Animator ani = obj.GetComponent<Animator>();
		if( ani == null )
		{
			ani = obj.GetComponentInChildren<Animator>();
			if( ani == null )
				return ani;
		}
		
		switch( (sPlayerInfo.E_CLASS_CHAR)charCode )
		{
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_SWAT:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_SWAT" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_CHEF:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_CHEF" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_SOLDIER:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_SOLDIER" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_POLICE:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_POLICE" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_NURSE:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_NURSE" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_PLUMBER:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_PLUMBER" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_MECHANIC:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_MECHANIC" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_MARTIALARTIST:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_MARTIALARTIST" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_ELECTRICIAN:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_ELECTRICAN" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_FIREFIGHT:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_FIREFIGHT" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_HUNTER:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_HUNTER" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		case sPlayerInfo.E_CLASS_CHAR.E_CHAR_ROBBER:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPC_ROBBER" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		default:
			{
				RuntimeAnimatorController ac = Resources.Load( "Ani/AniPlayer" ) as RuntimeAnimatorController;
				if( ac )
				{
					ani.runtimeAnimatorController = ac;
				}
			}
			break;
		}
		
		return ani;
	}

    /// <summary>
    /// The game fails only in normal mission mode outside survival and multiplay, while the dead
    /// message is sent in every mode.
    /// </summary>
    protected void DeadProcess()
    {
		MonoSingleton<SoundMGR>.instance.PlayEFM( _DeadSound, transform.position, _SoundVolume );
		
		if( MonoSingleton<UserDataMgr>.instance.currentMissionMode == UIStory_missionList.E_MODE.E_MODE_NORMAL )
		{
			if( MonoSingleton<Zombie>.instance.GetPlayMode() != E_PLAY_MODE.E_PLAY_SURVIVAL &&
				MonoSingleton<Zombie>.instance.GetPlayMode() != E_PLAY_MODE.E_PLAY_MULTIPLAY ) {
					MonoSingleton<MainLogic>.instance.GameFail();
			}
		}

		PhotonProtocol.instance.SendCharDead( _nID );
	}

	/// <summary>
	/// Does nothing here; RunDead starts it, so the actual death animation comes from an override.
	/// </summary>
	protected virtual IEnumerator RunDeadAni()
	{
		yield break;
	}
    
	public bool IsStand()
	{
		return _IsStand;
	}

	/// <summary>
	/// The guard stops a second call from repeating the move and the effect. IsFirst set to true
	/// skips the disappear effect.
	/// </summary>
	public void SetSquardStand(bool IsFirst)
	{
		if (IsStand())
			return;

		_IsStand = true;
		StopAllCoroutines();

		for(int i=0; i<_hitMeshes.Length; i++)
		{
			_hitMeshes[i].sharedMaterial = _orgMaterials[i];
		}
		// The position is taken before the move so the effect plays where the character stood.
		Vector3 pos = transform.position;
		Vector3 objPos = gameObject.transform.position;
		// Lifting the object 1000 units takes it out of play without disabling it, so coroutines
		// can still be started on it later.
		objPos.y += 1000;
		gameObject.transform.position = objPos;
		gameObject.tag = "SPC";
		SetAniFlag(ANIFLAG.ATTACK, false);
		gameObject.GetComponent<AI_BASE>().StopAI();

		if (IsFirst == false)
		{

			GameObject effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_zombie_disappear");
			effectClon.transform.localPosition = pos;
			effectClon.transform.localScale = Vector3.one;
		}

	}

	/// <summary>
	/// Undoes standby at cPos and marks the AI as leader, which OnSally checks before sending it
	/// back.
	/// </summary>
	public void ChangeLeader(Vector3 cPos)
	{
		gameObject.transform.position = cPos;
		gameObject.tag = "Player";
		_IsStand = false;
		gameObject.GetComponent<AI_BASE>()._IsProgress = true;
		gameObject.GetComponent<AI_BASE>()._IsLeader = true;
	}


	/// <summary>
	/// Runs only while standing. The effect plays at the "Player" object's position, the character
	/// arrives there 1.3 seconds later, and after 10 more seconds it returns to standby unless it
	/// has become leader.
	/// </summary>
	public IEnumerator OnSally()
	{
		if (IsStand())
		{
			Vector3 temp_pos = new Vector3();

			GameObject _pc = GameObject.FindGameObjectWithTag("Player");
			if (_pc) {
				temp_pos = _pc.transform.position;
			} else {
				yield return null;
			}

			GameObject effectClon = MonoSingleton<EffectPoolManager>.instance.Instantiate("eff_resurrection");
			effectClon.transform.localPosition = temp_pos;
			effectClon.transform.localScale = Vector3.one;

			yield return new WaitForSeconds(1.3f);

			gameObject.transform.position = temp_pos;
			gameObject.tag = "OPC";
			_IsStand = false;
			gameObject.GetComponent<AI_BASE>().StartAI();
			
			yield return new WaitForSeconds(10.0f);

			// The this != null test uses Unity's check for a destroyed object, because the
			// character may be destroyed during the wait.
			if (this != null && !GetComponent<AI_BASE>()._IsLeader)
				SetSquardStand(false);
		}
	}

}
