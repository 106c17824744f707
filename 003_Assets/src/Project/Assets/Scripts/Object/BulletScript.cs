/*
 * Fires a pooled bullet whose hit is resolved as soon as it spawns. OnEnable raycasts once from
 * the shooter's position, applies damage and status effects to the struck NPC, PC or breakable
 * obstacle, and records where the impact effect should appear. Update then only flies the visible
 * bullet along its forward direction until it has covered the recorded distance or its lifetime
 * ends. At that point it spawns the matching effect and deactivates the object. Damage calls
 * receive the expected flight time, _dist divided by _speed, as an offset.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {
    GameObject _gameObject;
    
    public GameObject effect;
	
    Transform _transform;

    float _spawnTime;

    float _speed = 20f;
    float _dist = 10000f;
	
    int _damage = 1;
    float _lifeTime = 0.45f;
	
	bool _critical;
	int _bulletEffect;
	
	int _layerMask = -5;

    public CharController _player;

    Vector3 _hitNormal;
    GameObject _hitObject;
    Vector3 _hitPos;
    /// <summary>
    /// Lifetime reduction used on a miss: the time the bullet would need to cross the gap between
    /// the shooter and its spawn point.
    /// </summary>
    float _offsetTime = 0f; 
	
    bool _kill = false;

    public void SetDamage(int nValue, bool bCritical) {
        _damage = nValue;
		_critical = bCritical;
		_bulletEffect = 0;
    }
    /// <summary>
    /// bulletEffect is cast to E_GAMEITEM_TYPE in OnEnable to choose a status effect; the
    /// two-argument overload resets it to 0.
    /// </summary>
    public void SetDamage(int nValue, bool bCritical, int bulletEffect) {
        _damage = nValue;
        _critical = bCritical;
        _bulletEffect = bulletEffect;
    }
    public void SetLifeTime(float fTime) {
        _lifeTime = fTime;
    }
	
    void Awake() {
		_lifeTime = 0.45f;
		
		if(_transform == null)
        _transform = transform;
        
        _gameObject = gameObject;

		// Bullets on the NPC_WEAPON layer stop at Background, PC and DECOY. All other bullets stop
		// at Background, NPC, PROB and Breakable_Obstacle.
		if(gameObject.layer == LayerMask.NameToLayer("NPC_WEAPON"))
		{
            _layerMask = 1 << LayerMask.NameToLayer("Background") | 1 << LayerMask.NameToLayer("PC") | 1 << LayerMask.NameToLayer("DECOY");
		}
		else
		{
			_layerMask = 1 << LayerMask.NameToLayer("Background") | 1 << LayerMask.NameToLayer("NPC") | 1 << LayerMask.NameToLayer("PROB") | 1 << LayerMask.NameToLayer("Breakable_Obstacle");
		}
    }

    void OnEnable() {
		_kill = false;
        Ray r = new Ray(_transform.position, _transform.forward); 
        _dist = 10000f;
        // With a shooter that has an AttackAnimation, the ray starts at the shooter's XZ position,
        // at the bullet's height. Its reach is the main weapon's range plus the offset to the
        // bullet's spawn point. Otherwise the ray starts at the bullet and reaches up to 10000
        // units.
        if (_player != null && _player.GetComponent<AttackAnimation>() != null)
        {
            r.origin = new Vector3(_player.transform.position.x, r.origin.y, _player.transform.position.z);
            _dist = _player.GetComponent<AttackAnimation>().GetMainWeapon().GetRange() + Vector3.Distance(r.origin, _transform.position); ;
        }
        
        _hitObject = null;
        _offsetTime = 0f;
        RaycastHit hit;
        if(Physics.Raycast(r, out hit, _dist, _layerMask)) {
            _hitObject = hit.collider.gameObject;
            // Shortens the hit distance by the gap between the ray origin and the bullet, so the
            // remaining flight is counted from the bullet.
            _dist = hit.distance - Vector3.Distance(r.origin, _transform.position);
            // The surface normal is flipped, so the impact effect faces into the surface that was
            // struck.
            _hitNormal = -hit.normal;
            _hitPos = hit.point;
            if (_player != null)
            {
                _dist -= Vector2.Distance(new Vector2(_transform.position.x, _transform.position.z), new Vector2(_player.transform.position.x,_player.transform.position.z));
            }

            if(hit.collider.gameObject.layer == LayerMask.NameToLayer("NPC")) {
                // For characters, the impact point is stored relative to the target's position.
                // The effect spawned on arrival then lands on a target that has moved in the
                // meantime.
                _hitPos = hit.point - hit.collider.gameObject.transform.position;
                NPCController npc = hit.collider.gameObject.GetComponent<NPCController>();
                if(npc != null) {
					// Flight time to the target; for example, 10 units at speed 20 gives 0.5
					// seconds.
					float offsetTime = (_dist / _speed);
                    // A rejected hit clears _hitObject, so no impact effect is spawned. A target
                    // that is left dead selects the death blood effect.
                    if(!npc.Hit(_damage, offsetTime, _critical))
                        _hitObject = null;
                    if(npc.IsDead())
                        _kill = true;
					
					switch((E_GAMEITEM_TYPE)_bulletEffect)
					{
					case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_FIRE_BOX:
						npc.StartBulletEffectFire();
						break;
					case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_ICE_BOX:
						npc.StartBulletEffectIce();
						break;
					case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_THUNDER_BOX:
						npc.StartBulletEffectThunder();
						break;
					case E_GAMEITEM_TYPE.E_GAMEITEM_ABOX_POISON_BOX:
						npc.StartBulletEffectPoison();
						break;
					}
                }
            } else if(hit.collider.gameObject.layer == LayerMask.NameToLayer("PC")) {
                _hitPos = hit.point - hit.collider.gameObject.transform.position;
                CharController pc = hit.collider.gameObject.GetComponent<CharController>();
                if(pc != null) {
					float offsetTime = (_dist / _speed);
                    if(!pc.Hit(_damage, offsetTime, _critical))
                        _hitObject = null;
                }
            }
            else if(hit.collider.gameObject.layer == LayerMask.NameToLayer("Breakable_Obstacle")) {
                ProbController prob = hit.collider.gameObject.GetComponent<ProbController>();
                if(prob != null) {
                    float offsetTime = ( _dist / _speed );
                    if( !prob.Hit( _damage, offsetTime, _critical ) ) _hitObject = null;
                }
            }
        } else {
            // On a miss, the lifetime is shortened by the time needed to cross the
            // shooter-to-spawn gap. At speed 20, a 2-unit gap removes 0.1 seconds.
            _offsetTime = Vector3.Distance(r.origin, _transform.position) / _speed;
        }
        _spawnTime = Time.time;
    }

    void Update() {
        // The last step is clamped to the remaining distance, so the bullet stops exactly at the
        // impact point instead of overshooting it.
        if(_dist > _speed * Time.deltaTime) {
            _transform.position += _transform.forward * _speed * Time.deltaTime;
            _dist -= _speed * Time.deltaTime;
        } else {
            _transform.position += _transform.forward * _dist;
            _dist = 0;
        }

        // The flight ends when the lifetime minus _offsetTime has passed, or when the distance is
        // used up. An effect appears only when the distance ran out and a hit object was kept.
        if(Time.time > _spawnTime + _lifeTime - _offsetTime || _dist <= 0f) {
            if(_dist <= 0f && _hitObject) {
                // NPC and PC hits show blood: the assigned effect prefab by its name if there is
                // one, otherwise the default, or the death variant after a kill. It is placed at
                // the target's current position plus the stored offset. Other layers show a
                // collision effect at the world hit point.
                if(_hitObject.layer == LayerMask.NameToLayer("NPC") || _hitObject.layer == LayerMask.NameToLayer("PC")) {
					GameObject effectSpawn=null;
					if(!_kill)
					{
						if(effect==null)
							effectSpawn = EffectPoolManager.instance.Instantiate ("eff_blood");
						else
						{	
							effectSpawn = EffectPoolManager.instance.Instantiate (effect.name);
						}
					}else{
						effectSpawn = EffectPoolManager.instance.Instantiate ("eff_blood_death");
					}

                    //피튀기는 효과
                    effectSpawn.transform.localPosition = _hitObject.transform.position + _hitPos;
                    effectSpawn.transform.localRotation = Quaternion.LookRotation(_hitNormal);
					effectSpawn.transform.localScale = new Vector3(2,2,2);	// Blood effect scale.
                }
				else
				{
                    GameObject obj = EffectPoolManager.instance.Instantiate("Fire_collision");
                    obj.transform.localPosition = _hitPos;
                    obj.transform.localRotation = Quaternion.LookRotation(_hitNormal);
					obj.transform.localScale = new Vector3(2,2,2);	// Fire collision scale.
				}
            }
			else
			{
				// miss
			}
            // Resets the distance and deactivates the bullet; enabling it again reruns OnEnable
            // and its hit resolution.
            _dist = 10000f;
            _gameObject.SetActive( false );
        }
    }


}
