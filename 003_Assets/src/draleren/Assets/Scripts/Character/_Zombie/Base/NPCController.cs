/*
 * Drives an enemy character on top of CharController. Awake sets up a NavMeshAgent and finds the
 * hit animator layer. Each enable restores full health and usually starts the Spawn fade-in. Every
 * frame it keeps up a floating health gauge, the hit-layer weight and the animator SPEED value.
 * Damage enters through Hit and BombHit, which subtract defence-reduced damage, show damage
 * numbers through MainLogic, show the gauge for one second and, once health drops below zero, stop
 * coroutines and move the AI into its DEAD state. Dead then plays the death animation, rolls a
 * table-driven item drop and fades the meshes before deactivating the object, so a later re-enable
 * goes back through OnEnable. Outgoing attack damage is read from CSV tables in eventHit through
 * getDamage and scaled by the NPC level and the player's slot level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NPCController : CharController
{
    /// <summary>
    /// Name of the animator layer that plays the hit reaction; Awake scans the animator's layers
    /// for this exact name.
    /// </summary>
    protected string 		_hitLayerName = "HITLAYER";
    /// <summary>
    /// Index of that layer, or -1 when the animator has no such layer, in which case Update never
    /// changes any layer weight.
    /// </summary>
    protected int           _hitLayerIndex = -1;
    public float            _attackRange = 2.0f;
    protected float         _hitAniTime = 0f;
    public float            _attackRangeFar = 0f;
    public GameObject       _weaponObject = null;
    protected int           _speedFlag = -1;

    protected GameObject    _gageObject = null;
    /// <summary>
    /// Seconds left before the health gauge hides again; Hit and BombHit set it to 1 and Update
    /// counts it down.
    /// </summary>
    protected float         _gageDrawTime = 0f;
    protected float         _maxIdleTime = 3f;
    protected float         _maxMoveTime = 10f;
    public float            maxHeight = 2f;
    /// <summary>
    /// When positive, Update writes this value into SPEED after the velocity-based value, so it
    /// wins for that frame.
    /// </summary>
    protected float         _targetAngle = 0f;
    public bool _IsEventNPC = false;
    /// <summary>
    /// Selects which attack_patternN column of CharTable eventHit reads; AttackMode resets it to 1,
    /// and values outside 1 to 5 leave the looked-up code at 1.
    /// </summary>
    protected int _attack_pattern = 1;
    /// <summary>
    /// When true, OnEnable does not start the Spawn coroutine, so the NPC appears without the snap
    /// and fade-in.
    /// </summary>
    protected bool _retuenPos = false;
    public bool returnPos
    {
        get { return _retuenPos; }
        set { _retuenPos = value; }
    }

    public AudioClip        _AttackSound = null;
    public float _SoundVolume = 1f;



    protected void Awake()
    {
        base.Awake();

        _navMesh = this.GetComponent<NavMeshAgent>();
        if (_navMesh == null)
        {
            _navMesh = gameObject.AddComponent<NavMeshAgent>();
        }
        // Each NavMesh area index is turned into a bit by shifting 1, and the two bits are OR-ed
        // together, so the agent only paths over the Default and NPC_WALK areas.
        _navMesh.walkableMask = (1 << NavMesh.GetNavMeshLayerFromName("Default")) | (1 << NavMesh.GetNavMeshLayerFromName("NPC_WALK"));
        
		_speedFlag = Animator.StringToHash( "SPEED" );
        if (_animator)
        {
            // Takes the first layer whose name matches; later layers with the same name are
            // ignored.
            for (int i = 0; i < _animator.layerCount; i++)
            {
                if (_animator.GetLayerName(i) == _hitLayerName)
                {
                    _hitLayerIndex = i;
                    break;
                }
            }
        }
    }

    protected void Start()
    {
        base.Start();
    }

    protected override void LateUpdate()
    {
        // While the ice effect runs and the NPC is alive, the base LateUpdate is skipped for the
        // whole frame.
        if(this._IsIceEffect && !IsDead()) return;
        base.LateUpdate();
    }

    void OnDestroy()
    {
        // The gauge is parented under the label UI root rather than under this object, so it is
        // not destroyed with the NPC and has to be removed here.
        if (_gageObject != null)
        {
            Destroy(_gageObject);
        }
    }

    private GameObject _objectLabelUI = null;

    public override void Update()
    {
        base.Update();

        // The gauge is built lazily on the first frame in which an object named GAME_OBJECT_LABEL
        // exists; until then Find runs every frame, and once _gageObject is set the block is never
        // entered again.
        if (_objectLabelUI == null && _gageObject == null)
        {
            _objectLabelUI = GameObject.Find("GAME_OBJECT_LABEL");
            
            if (_objectLabelUI != null && _gageObject == null && this.gameObject.name != "zombie_11" )
            {
                // An empty child placed maxHeight units above the character's origin is the anchor
                // that ObjectLabel follows, so the gauge tracks the head as the NPC moves.
                GameObject GagePos = new GameObject()
                {
                    name = "GagePos",
                    transform =
                    {
                        parent   = this.transform,
                        position = Vector3.zero,
                        localPosition = new Vector3(0.0f, maxHeight, 0.0f)
                    }
                };
                
                GagePos.SetActive(true);
                
                // FindChild returns the first direct child named GagePos, which is the anchor just
                // created unless the hierarchy already had one with that name.
                Transform trans = this.transform.FindChild("GagePos");
                if (trans != null)
                {
                    GameObject prefabObject = Resources.Load("Prefab/ui/CharactergageUI") as GameObject;
                    _gageObject = Object.Instantiate(prefabObject) as GameObject;
                    _gageObject.GetComponent<CharactergageUI>().SetGageUI(GetGageSpriteName(), false, GetLevelSpriteName());
                    _gageObject.transform.parent = _objectLabelUI.transform;
                    _gageObject.transform.localScale = Vector3.one;
                    _gageObject.GetComponent<ObjectLabel>()._target = trans;
                    // The gauge starts hidden and is shown only for a moment after damage.
                    _gageObject.SetActive(false);
                }   
            }
        }

        Color NonColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);  // 윤곽선

        // Resets the _OutlineColor of every original material to opaque black on each frame.
        if (_orgMaterials != null)
        {
            foreach(Material mat in _orgMaterials)
            {
                mat.SetColor("_OutlineColor", NonColor);
            }
        }

        if (_hitLayerIndex != -1)
        {
            // The hit layer gets full weight only while hit and not attacking, so an attack
            // animation is never blended with the hit reaction.
            if(_isHit && !_isAttack)
            {
                if (_animator)
                {
                    _animator.SetLayerWeight(_hitLayerIndex, 1.0f);
                }
            }
            else
            {
                if (_animator)
                {
                    _animator.SetLayerWeight(_hitLayerIndex, 0f);
                } 
            }
        }

        if (_animator && _navMesh)
        {
            // SPEED gets the squared velocity magnitude, e.g. 2 m/s gives 4, so any animator
            // thresholds on SPEED work in squared units.
            _animator.SetFloat("SPEED", _navMesh.velocity.sqrMagnitude);
        }

        if (this._targetAngle > 0f)
        {
            _animator.SetFloat("SPEED", _targetAngle);
        }

        // With _gageDrawTime at 1 the gauge hides about one second after the last damage; each new
        // hit resets the timer to 1, keeping the gauge visible through a burst of hits.
        if (_gageDrawTime > 0f)
        {
            _gageDrawTime -= Time.deltaTime;
            if (_gageDrawTime < 0f)
            {
                _gageDrawTime = 0f;
                if (_gageObject)
                {
                    _gageObject.SetActive(false);
                }
            }
        }
    }
    private void OnDisable()
    {
        // Stopping every coroutine here also interrupts Spawn, effects, hit flashes and Dead
        // partway, which can leave flags such as _IsIceEffect set; OnEnable clears them again.
        StopAllCoroutines();
        if (_gageObject)
        {
            _gageObject.SetActive(false);
        }
    }

    protected void OnEnable()
    {
		// The agent stays off until Spawn has snapped the object onto the NavMesh; Spawn turns it
		// back on.
		_navMesh.enabled = false;
		_controller.enabled = true;
        if (_hitMesh != null)
        {
            _hitMesh.sharedMaterial = _orgMaterial;
        }
        // Each enable starts from a clean state: full health, no hit, attack or bullet-effect
        // flags, the original hit material and the default avoidance priority of 50.
        _healthValue = _maxHealth;
        _isHit = false;
        _isAttack = false;
        _IsIceEffect = false;
        _IsThunderEffect = false;
        _IsPoisonEffect = false;
        _navMesh.avoidancePriority = 50;
        _animatorPleyTime = 0f;
        if (_animator)
        {
            // Advances the animator by one frame's time at once, so it has evaluated a pose before
            // the first rendered frame.
            _animatorPleyTime += Time.deltaTime;
            _animator.Update(Time.deltaTime);
        }

        if (_retuenPos == false)
        {
            StartCoroutine("Spawn");
        }
    }

    protected void AttackTarget()
    {
    }

    protected void AttackDir(float minDist)
    {
        GameObject[] _decoyArray = GameObject.FindGameObjectsWithTag("DECOY");
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        GameObject[] _opcArray = GameObject.FindGameObjectsWithTag("OPC");
        GameObject[] _MissionNpcArray = GameObject.FindGameObjectsWithTag("MISSION_NPC");
        Plane hPlane = new Plane(transform.right, new Vector3(transform.position.x, 0, transform.position.z));

        foreach (GameObject _decoy in _decoyArray)
        {
        }

        if (_player.GetComponent<CharController>().IsDead() == false)
        {
        }

        foreach (GameObject _opc in _opcArray)
        {
            if (_opc.GetComponent<CharController>().IsDead() == false)
            {
            }
        }

        foreach (GameObject _missionNpc in _MissionNpcArray)
        {
            if (_missionNpc.GetComponent<CharController>().IsDead() == false)
            {
            }
        }
        
    }

    protected void AttackRange()
    {
        GameObject[] _decoyArray = GameObject.FindGameObjectsWithTag("DECOY");
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        GameObject[] _opcArray = GameObject.FindGameObjectsWithTag("OPC");
        GameObject[] _MissionNpcArray = GameObject.FindGameObjectsWithTag("MISSION_NPC");


        foreach (GameObject _decoy in _decoyArray)
        {
        }

        if (_player.GetComponent<CharController>().IsDead() == false)
        {
        }

        foreach (GameObject _opc in _opcArray)
        {
            if (_opc.GetComponent<CharController>().IsDead() == false)
            {
            }
        }
        foreach (GameObject _missionNpc in _MissionNpcArray)
        {
            if (_missionNpc.GetComponent<CharController>().IsDead() == false)
            {
            }
        }
    }

    public override IEnumerator AttackModeFar()
    {
        yield break;
    }

    protected virtual void AttackMode_Effect()
    {
    }
    public override IEnumerator AttackMode()
    {
        // Turning the agent off and on drops its current path before the attack movement is set.
        _navMesh.enabled = false;
        _navMesh.enabled = true;
        _attack_pattern = 1;

        _animator.SetBool(_attackFlag, true);

        
        // With an AI attached, a positive _moveForwardAtAttack makes the NPC lunge that far ahead
        // at 1.5 times its speed, e.g. 2 units ahead at speed 3 moves at 4.5; otherwise the agent
        // stops in place.
        if (ai)
        {
            if (ai._moveForwardAtAttack > 0.0f)
            {
                _navMesh.SetDestination(transform.position + transform.forward * ai._moveForwardAtAttack);
                _navMesh.speed = speed * 1.5f;
            }
            else
            {
                _navMesh.Stop();
            }
        }

        AttackMode_Effect();

        // Polls base layer 0 every 0.1 seconds: bHit records that an ATTACK-tagged state was
        // entered, and the loop ends when that state finishes a full cycle or when the animator
        // has left it; before an ATTACK state appears it keeps waiting.
        bool bHit = false;
        while (true)
        {
            // An animator with no layers has no state to poll, so the loop logs and exits instead
            // of waiting forever.
            if (_animator.layerCount == 0)
            {
                Zombie.Log("[" + name.ToString() + "]_animator.layerCount = 0 (AttackMode)");
                break;
            }
            AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
            if (_info.IsTag("ATTACK"))
            {
                bHit = true;
                if (_info.normalizedTime >= 1f)
                {
                    break;
                }
            }
            else
            {
                if (bHit)
                {
                    break;
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
        // Clearing the attack flag lets the animator leave the attack state; it runs on both exits
        // of the loop.
        _animator.SetBool(_attackFlag, false);
        yield break;
    }

    protected virtual bool IsAttackAngle()
    {
        return true;
    }

    protected virtual IEnumerator Spawn()
    {
        // All mesh renderers are hidden and the controller is disabled for one frame, so the NPC
        // is neither visible nor moving while it is repositioned.
        MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshes)
        {
            mesh.enabled = false;
        }
        SkinnedMeshRenderer[] skinmeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (SkinnedMeshRenderer skinmesh in skinmeshes)
        {
            skinmesh.enabled = false;
        }

        if (_controller != null)
        {
            _controller.enabled = false;
        }
        
        yield return null;

        if (_navMesh && _controller)
        {
            _navMesh.enabled = false;


            NavMeshHit nearesthit;
            
            // Snaps to the nearest NavMesh point within 5 units over all areas (mask -1); if none
            // is found the position is left unchanged.
            if (NavMesh.SamplePosition(transform.position, out nearesthit, 5.0f, -1))
            {
                transform.position = nearesthit.position;
            }

            transform.rotation = Quaternion.EulerAngles(0.0f, Random.Range(0.0f, 360.0f), 0.0f);

        yield return null;

            Vector3 kStartPos = new Vector3(transform.position.x, transform.position.y, transform.position.z );

            // Renderers are turned back on only after the snap and the random turn, so the move is
            // never seen.
            foreach (MeshRenderer mesh in meshes)
            {
                mesh.enabled = true;
            }
            foreach (SkinnedMeshRenderer skinmesh in skinmeshes)
            {
                skinmesh.enabled = true;
            }
        

        _navMesh.enabled = true;
        _navMesh.angularSpeed = 240;
        _navMesh.speed = speed;

        _animator.SetBool(_idleFlag, false);


            // _HideValue falls from 2 to 1 at half of deltaTime per frame, so the fade-in takes
            // about 2 seconds; afterwards it is set to 0.
            float fEffectTime = 2f;
        while (fEffectTime > 1f )
        {
                fEffectTime -= Time.deltaTime * 0.5f;

            foreach (SkinnedMeshRenderer skinmesh in skinmeshes)
            {

                    skinmesh.material.SetFloat("_HideValue", fEffectTime);

            }


            yield return null;
        }


        foreach (SkinnedMeshRenderer skinmesh in skinmeshes)
        {
            skinmesh.material.SetFloat("_HideValue", 0f);
        }

        // The controller is re-enabled only after the fade ends, so the NPC stays disabled until
        // it is fully visible.
        if (_controller != null)
        {
            _controller.enabled = true;
        }
    
	}
        yield return null;

    }
    
    public void StartBulletEffectFire()
    {
        // Spawns the fire effect at this NPC's position and rotation, then applies one 10-power
        // non-critical Hit, which still goes through the AI damage check and defence.
        GameObject prefabObject = Resources.Load("Prefab/fx/eff_special_fire") as GameObject;
        GameObject gameObject = Object.Instantiate(prefabObject) as GameObject;
          gameObject.transform.position = this.transform.position;
          gameObject.transform.rotation = this.transform.rotation;
        this.Hit(10.0f, 0.0f, false);
    }
    private bool _IsIceEffect = false;
    /// <summary>
    /// Each StartBulletEffect method ignores calls while its own effect is running, so a second ice
    /// hit within the 5 seconds neither restarts nor extends it.
    /// </summary>
    public void StartBulletEffectIce()
    {
        
        if(!_IsIceEffect)
        StartCoroutine( BulletEffectIce() );
    }
    private bool _IsThunderEffect = false;
    public void StartBulletEffectThunder()
    {
        
        if(!_IsThunderEffect)
        StartCoroutine( BulletEffectThunder() );
    }
    private bool _IsPoisonEffect = false;
    public void StartBulletEffectPoison()
    {
        
        if(!_IsPoisonEffect)
        StartCoroutine( BulletEffectPoison() );
    }



    protected virtual IEnumerator BulletEffectIce()
    {
        // Besides the move buff, lowering avoidancePriority to 1 makes other agents steer around
        // the frozen NPC; both are undone after 5 seconds, and LateUpdate skips its base call
        // while the flag is set.
        this._IsIceEffect = true;
        GameObject prefabObject_heal = Resources.Load("Prefab/fx/eff_special_ice") as GameObject;
        GameObject gameObject_heal = Object.Instantiate(prefabObject_heal) as GameObject;
          gameObject_heal.transform.position = this.transform.position;
          gameObject_heal.transform.rotation = this.transform.rotation;
        this._navMesh.avoidancePriority = 1;

        AddBuff( E_BUFF_TYPE.E_BUFF_MOVE, 0f, 5f );
        yield return new WaitForSeconds(5.0f);
        this._IsIceEffect = false;
        this._navMesh.avoidancePriority = 50;
        yield break;
    }
    protected virtual IEnumerator BulletEffectThunder()
    {
        // Same timing as ice but passes 0.5 to AddBuff and leaves the avoidance priority alone.
        this._IsThunderEffect = true;
        GameObject prefabObject_heal = Resources.Load("Prefab/fx/eff_special_lightning") as GameObject;
        GameObject gameObject_heal = Object.Instantiate(prefabObject_heal) as GameObject;
          gameObject_heal.transform.position = this.transform.position;
          gameObject_heal.transform.rotation = this.transform.rotation;

        AddBuff( E_BUFF_TYPE.E_BUFF_MOVE, 0.5f, 5f );
        yield return new WaitForSeconds(5.0f);
        this._IsThunderEffect = false;
        yield break;
    }
    protected virtual IEnumerator BulletEffectPoison()
    {
        // Deals five 5-power ticks one second apart, 25 power in total before defence; if a tick
        // kills the NPC, Hit stops all coroutines, this one included, so the flag stays set until
        // OnEnable.
        this._IsPoisonEffect = true;
        GameObject prefabObject_heal = Resources.Load("Prefab/fx/eff_special_poison") as GameObject;
        GameObject gameObject_heal = Object.Instantiate(prefabObject_heal) as GameObject;
          gameObject_heal.transform.position = this.transform.position;
          gameObject_heal.transform.rotation = this.transform.rotation;
        yield return new WaitForSeconds(1.0f);
        this.Hit(5.0f, 0.0f, false);
        yield return new WaitForSeconds(1.0f);
        this.Hit(5.0f, 0.0f, false);
        yield return new WaitForSeconds(1.0f);
        this.Hit(5.0f, 0.0f, false);
        yield return new WaitForSeconds(1.0f);
        this.Hit(5.0f, 0.0f, false);
        yield return new WaitForSeconds(1.0f);
        this.Hit(5.0f, 0.0f, false);
        
        this._IsPoisonEffect = false;
        yield break;
    
    }



    public virtual IEnumerator RunDisappear()
    {
        yield return null;
    }
    public override IEnumerator Dead()
    {
        // Event NPCs give no kill credit or score.
        if (_IsEventNPC == false)
        {
            MainLogic.instance.AddKill(gameObject, _score);
        }

        GameObject prefabObject = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
        GameObject bloodObject = Object.Instantiate(prefabObject) as GameObject;
        bloodObject.transform.localPosition = _transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);


		yield return null;

        if (_weaponObject)
        {
            _weaponObject.SetActive(false);
        }

		// Waits until the animator's next state, the target of the transition, is tagged END, then
		// clears the dead flag so the death transition does not fire again.
		_animator.SetBool(_deadFlag, true);
		_navMesh.enabled = false;
		_controller.enabled = false;
        while (true)
		{
		    AnimatorStateInfo nextState = _animator.GetNextAnimatorStateInfo(0);
		    if (nextState.IsTag("END"))
		    {
			    _animator.SetBool(_deadFlag, false);
			    break;
		    }
		    yield return null;
		}

		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        // Then waits until the END state has played one full cycle, rolls the item drop, fades
        // _HideValue from 0 up to 2 over about 2 seconds, resets it and deactivates the object.
        while (true)
		{
            if (_animator.layerCount == 0)
            {
                Zombie.Log("[" + name.ToString() + "]_animator.layerCount = 0 (Dead)");
                break;
            }
            AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			if (_info.IsTag("END") && _info.normalizedTime >= 1f)
			{
                ItemDropp();

				float fEffectTime = 0f;
				while (fEffectTime < 2f)
				{
					fEffectTime += Time.deltaTime;
					foreach (Renderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue", fEffectTime);
					}
					yield return null;
				}
				_animator.SetBool(_deadFlag, false);
				foreach (Renderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue", 0f);
				}

                gameObject.SetActive(false);
				break;
			}
			else if (_info.IsTag("END"))
			{
			}
			yield return null;
		}
    }

    public override bool Hit(float fPower, float fDelay, bool bCritical)
    {
        // Returns false with no effect while the AI reports that it cannot take damage.
        if (ai && !ai.isDamageable())
            return false;

		// A critical hit multiplies power by 1.7 before defence, which is a percentage: power 100
		// critical gives 170, and defence 20 takes 34 off, leaving 136.
		float fDamage = fPower;
        if (bCritical)
        {
            fDamage *= 1.7f;
        }
        
        fDamage -= fDamage * _defenseValue * 0.01f;
		// Damage is positive only while defence is below 100; at 100 or more nothing happens and
		// false is returned.
		if (fDamage > 0f)
        {
            _healthValue -= fDamage;
            if (bCritical)
            {
                // Critical numbers pop 2.8 units up and normal ones 2.3 up, each with a random
                // sideways jitter of up to 0.3.
                Vector3 pos = _transform.position;
                pos.y += 2.8f;
                pos.x += Random.Range(-0.3f, 0.3f);
                MainLogic.instance.AddCriHitNum(pos, ((int)(fDamage)).ToString());
            }
            else
            {
                Vector3 pos = _transform.position;
                pos.y += 2.3f;
                pos.x += Random.Range(-0.3f, 0.3f);
                MainLogic.instance.AddHitNum(pos, ((int)(fDamage)).ToString());
            }
            
            _gageDrawTime = 1f;
            if (_gageObject)
            {
                _gageObject.SetActive(true);
                _gageObject.GetComponent<CharactergageUI>().Foreground.GetComponent<UISprite>().fillAmount = GetEnergy() / GetMaxEnergy();
            }

            // Death needs health strictly below zero; a hit that leaves exactly 0 starts the hit
            // reaction instead.
            if (_healthValue < 0f)
            {
                if (_gageObject)
                {
                    _gageObject.SetActive(false);
                }
                _isHit = false;

				// Stopping all coroutines ends any hit flash or bullet effect, so the original
				// material is restored here before the AI is sent to DEAD.
				StopAllCoroutines();
                if (_hitMesh != null)
                {
                    _hitMesh.sharedMaterial = _orgMaterial;
                }


                if (ai)
                    ai.ChangeState(AI_BASE.AISTATE.DEAD);
            }
            else
            {
                // The flash starts only when the object is active and not already flashing, so
                // repeated hits do not stack RunHitMaterial coroutines.
                if ( gameObject.activeSelf && !_isHit)
                {
                    _isHit = true;
                    StartCoroutine(RunHitMaterial());
                }
            }
            return true;
        }
        return false;
    }


    public bool BombHit(float fPower, float fDelay)
    {
        // Unlike Hit, BombHit checks IsDead rather than the AI's damage check, never applies the
        // critical multiplier and always shows a critical-style number 3 units up.
        if (IsDead())
        {
            return false;
        }

        float fDamage = fPower;

        fDamage -= fDamage * _defenseValue * 0.01f;
        if (fDamage > 0f)
        {
            _healthValue -= fDamage;
            {
                MainLogic.instance.AddCriHitNum(new Vector3(_transform.position.x, _transform.position.y + 3.0f, _transform.position.z), ((int)(fDamage)).ToString());
            }
            _gageDrawTime = 1f;
            if (_gageObject)
            {
                _gageObject.SetActive(true);
                _gageObject.transform.FindChild("Foreground").GetComponent<UISprite>().fillAmount = GetEnergy() / GetMaxEnergy();
            }

            if (_healthValue < 0f)
            {
                if (_gageObject)
                {
                    _gageObject.SetActive(false);
                }
                _isHit = false;

				StopAllCoroutines();
                if (_hitMesh != null)
                {
                    _hitMesh.sharedMaterial = _orgMaterial;
                }

                if (ai)
                    ai.ChangeState(AI_BASE.AISTATE.DEAD);
            }
            else
            {
                // The delayed hit coroutine starts only when the NPC is neither already hit nor
                // attacking, so a bomb does not interrupt an attack.
                if (!_isHit && !_isAttack)
                {
                    _isHit = true;
                    StartCoroutine(Hit(fDelay));
                }
            }
            return true;
        }
        return false;
    }

    private string GetGageSpriteName()
    {
        return "zombie_blood";
    }
    private string GetLevelSpriteName()
    {
        // Builds the level badge sprite name from the level number, e.g. level 3 gives
        // "zombie_lv3".
        return "zombie_lv" + _level;
    }

    protected bool ItemDropp()
    {
        int randNum = 100;

        // The roll is an integer from 0 to 99.
        randNum = UnityEngine.Random.Range(0, 100);

        ItemController.E_ITEM_TYPE _type = ItemController.E_ITEM_TYPE.E_ITEM_NONE;
        string pathFrefab = "none";

        int iIndex = (int)MonoSingleton<Zombie>.instance.GetPlayMode();

        // The drop table row is chosen by the current play mode's enum value.
        Dictionary<ItemController.E_ITEM_TYPE, int> dataBase    = CSVLoader<ItemDropTable>.instance.GetData()[iIndex];
        int iStandard = 0;
        int iUpper = 0;

        // Entries are stacked into bands in dictionary enumeration order, each covering
        // (iStandard, iUpper]: weights 10 and 20 give bands 1 to 10 and 11 to 30, so a roll of 15
        // picks the second entry; a roll of 0, or one above the total weight, drops nothing.
        foreach (KeyValuePair<ItemController.E_ITEM_TYPE, int> itemdata in dataBase ) 
        {   
            iUpper = itemdata.Value + iStandard;

            if (randNum <= iUpper && randNum > iStandard)
            {
                _type = itemdata.Key;
                pathFrefab = GetPrefabPath(_type);
                break;
            }

            iStandard = iUpper;
        }

        if (_type != ItemController.E_ITEM_TYPE.E_ITEM_NONE && pathFrefab != "none")
        {
            // The pooled item's own local position plus 0.5 upward is added to the NPC's position
            // as an offset.
            GameObject itemObject = PropPoolManager.instance.Instantiate(pathFrefab);
            Vector3 pos = itemObject.transform.localPosition; ;
            pos.y += 0.5f;

            itemObject.transform.position = _transform.position + pos;

            return true;
        }

        return false;
    }

    private string GetPrefabPath(ItemController.E_ITEM_TYPE type)
    {
        // Item types without a case return "none", which ItemDropp treats as no drop.
        string retPath= "none";

        switch (type)
        {
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_ASPIRIN:
                retPath = "item_aspirin";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_ADRENALINE:
                retPath = "item_adrenaline";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOOD_BAG:
                retPath = "item_bloodbag";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_BANDAGE:
                retPath = "item_bandage";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_DOLLARS:
                retPath = "item_dollars";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_DOLLAR:
                retPath = "item_dollar";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_BLOCK_SEE:
                retPath = "item_block_see";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_MOVE:
                retPath = "item_limited_move";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_SKILL:
                retPath = "item_limited_skill";
                break;
            case ItemController.E_ITEM_TYPE.E_ITEM_Z_LIMITED_ZOMBIE:
                retPath = "item_recall_zombie";
                break;
        }


        return retPath;
    }
    
    /// <summary>
    /// Me : Myforward = 나 MyPos = 내가 있는 자리, Target = 타겟위치  
    /// </summary>
    protected bool GetSectorInObject(Vector3 Myforward, Vector3 MyPos, Vector3 TargetPos, float dgree)
    {
        // Vector3.Angle gives the unsigned angle from 0 to 180 degrees between forward and the
        // direction to the target, so dgree is a half-angle: 45 accepts a 90-degree cone centred
        // on forward; a NaN dot product counts as inside.
        float dot = Vector3.Dot(Myforward, (TargetPos - MyPos).normalized);
        if (float.IsNaN(dot)) return true;
        Vector3 TargetRelativePosition = TargetPos - MyPos;

        float angle = Vector3.Angle(Myforward, TargetRelativePosition);

        if ( angle >= -dgree && angle <= dgree ) return true;

        return false;
    }
    protected bool GetSectorInObject(CharController _player, GameObject obj , float dgree)
    {
        // Same cone test, using the given character's forward and position against the object's
        // position.
        float dot = Vector3.Dot(_player.transform.forward, (obj.transform.position - _player.transform.position).normalized);
        if (float.IsNaN(dot)) return true;
        Vector3 TargetRelativePosition = obj.transform.position - _player.transform.position;

        float angle = Vector3.Angle(_player.transform.forward, TargetRelativePosition);

        if ( angle >= -dgree && angle <= dgree ) return true;

        return false;
    }

    public override int GetAttck()
    {
        // Adds 10 percent of the base attack per level, truncated: base 50 at level 3 gives 50 +
        // 15 = 65.
        return _attackValue + (int)((float)_attackValue * 0.1f * (float)_level);
    }

    private void RunDamageUI(float  damageVal)
    {
        // Returns early without UI when the DamageUI prefab cannot be loaded.
        GameObject prefabObject = Resources.Load("Prefab/DamageUI") as GameObject;
        if (prefabObject == null)
        {
            return;
        }
        GameObject damageUI = (GameObject)Instantiate(prefabObject, this.transform.position, Quaternion.identity);

        Camera cam = GameObject.Find("UICamera").camera;

        
        if (cam == null)
        {
            return;
        }
        // A point 2 units above the NPC is projected to viewport space by the game camera, its
        // depth is zeroed, and it is mapped back into the UI camera's world space so the label
        // overlays the NPC.
        Vector3 pos = this.gameObject.transform.position + new Vector3(0.0f, 2.0f, 0.0f);
        pos = GameCamera.instance.camera.WorldToViewportPoint(pos);
        pos.z = 0.0f;
        pos = cam.ViewportToWorldPoint(pos);

        damageUI.transform.localPosition = pos;
        // The label is parented under the UI camera's first child and its scale reset to one, then
        // its Label text shows the damage value.
        damageUI.transform.parent = cam.GetComponent<Transform>().GetChild(0);
        damageUI.transform.localScale = Vector3.one;
        damageUI.transform.FindChild("Label").GetComponent<UILabel>().text = damageVal.ToString();
    }

    public virtual void eventHit(int n )
    {
        int curLvl = _level;
        int preAtk = this._attackValue;
        float preHp = this._healthValue;
        int curAtk = this._attackValue;
        float curHp = this._healthValue;

        float maxHp = this._maxHealth;

        int iValue = 1;

        // The current attack pattern selects a damage code from this NPC's CharTable row (_nID);
        // that code and the hit index n then pick a damage cell in getDamage.
        if (this._attack_pattern == 1)
            iValue = CSVLoader<CharTable>.instance.GetData()[this._nID].attack_pattern1;
        else if (this._attack_pattern == 2)
            iValue = CSVLoader<CharTable>.instance.GetData()[this._nID].attack_pattern2;
        else if (this._attack_pattern == 3)
            iValue = CSVLoader<CharTable>.instance.GetData()[this._nID].attack_pattern3;
        else if (this._attack_pattern == 4)
            iValue = CSVLoader<CharTable>.instance.GetData()[this._nID].attack_pattern4;
        else if (this._attack_pattern == 5)
            iValue = CSVLoader<CharTable>.instance.GetData()[this._nID].attack_pattern5;

        // _attackValue is overwritten on every call, so GetAttck and later reads see the last
        // computed hit damage, not a fixed base.
        this._attackValue = this.getDamage(iValue, n);
        
    //레벨 높으면 데미지 증가 하게
    if(_level > 1 )
    {
        // Example: table damage 20 at level 3 gives 20 + (int)(20 × 2 × 0.1) = 24; level 1 adds
        // nothing.
        _attackValue += (int)( (float)this._attackValue * (float)(this._level - 1) * 0.1f );
    }

        // The level in the user's slot 0 selects an NpcStatDesignTable row whose APL is a
        // percentage bonus: with APL 50, 24 becomes 24 + 12 = 36.
        int slot = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._level;
        _attackValue += (int)((float)this._attackValue * ( CSVLoader<NpcStatDesignTable>.instance.GetData()[slot].APL * 0.01f ));


    
            // Damage is dealt only when the AI reports its current target as attackable and that
            // target's AI accepts damage; critical is rolled by IsCritical.
            if (ai && ai.isAttackableToTarget())
            {
                CharController charController = ai.attackTarget.GetComponent<CharController>();
                if (charController && charController.ai && charController.ai.isDamageable())
                {
                    charController.Hit((float)_attackValue, 0f, IsCritical());
                }
            }
    }

    public virtual void eventStart( int n )
    {
    }

    public int getDamage(int attackCode, int HitTurn)
    {
        int damage = 0;

        // HitTurn 0 to 9 maps to columns damage_1 to damage_10 of the row for attackCode; any
        // other turn yields 0.
        if (HitTurn == 0)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_1;
        }
        else if (HitTurn == 1)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_2;
        }
        else if (HitTurn == 2)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_3;
        }
        else if (HitTurn == 3)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_4;
        }
        else if (HitTurn == 4)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_5;
        }
        else if (HitTurn == 5)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_6;
        }
        else if (HitTurn == 6)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_7;
        }
        else if (HitTurn == 7)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_8;
        }
        else if (HitTurn == 8)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_9;
        }
        else if (HitTurn == 9)
        {
            damage = CSVLoader<ZombieDamageTable>.instance.GetData()[attackCode].damage_10;
        }
        return damage;
    }
}
