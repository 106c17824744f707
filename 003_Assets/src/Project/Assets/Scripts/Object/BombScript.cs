/*
 * Moves a grenade-like projectile forward with a CharacterController and detonates it when one of
 * four things happens: its lifetime runs out, its precomputed travel distance is used up, the
 * controller reports a collision, or it touches a breakable obstacle. OnEnable resets it for reuse
 * and raycasts once to measure how far it can fly. Update advances it and calls Attack, which
 * deals area damage and hides the body. A hidden _body makes Update return early until OnEnable
 * shows it again.
 */
using UnityEngine;

public class BombScript : MonoBehaviour {
    Transform _transform;

    float _spawnTime;

    float _speed = 10f;
    float _dist = 10000f;
	
    float _damege = 50f;
    float _range = 3.0f; // meter
    float _lifeTime = 0.45f;
	
	bool _critical;
	
	int _layerMask = -5;
	
	protected CharacterController _controller = null;
	protected CollisionFlags _collisionFlags;

    ParticleSystem _particle;

    public CharController _player;
    public GameObject _body;
    public GameObject _smoke;

    /// <summary>
    /// Sets the damage and critical flag used by the next Attack; breakable obstacles take 100
    /// times this value.
    /// </summary>
    public void SetDamege(float fValue, bool bCritical){
        _damege = fValue;
		_critical = bCritical;
    }
	public void SetLifeTime(float fTime){
        _lifeTime = fTime;
	}

    void Awake() {
		_lifeTime = 0.45f;
		
        // Only the Background, NPC and PROB layers limit the flight-distance raycast in OnEnable.
        _layerMask = 1 << LayerMask.NameToLayer("Background")
                | 1 << LayerMask.NameToLayer("NPC")
                | 1 << LayerMask.NameToLayer("PROB");

        _transform = transform;
        _particle = particleSystem;
        if( _particle ) {
            _particle.Stop();
        }

        _controller = transform.GetComponent<CharacterController>() as CharacterController;
    }

    void OnEnable() {
		var renderers = GetComponents<MeshRenderer>() as MeshRenderer[];
		if(renderers != null) {
			foreach(var renderer in renderers) {
				renderer.enabled = true;
			}
		}
		
        // The ray can start at the player's XZ position, at the bomb's height, and runs along the
        // bomb's forward direction. In that case _dist is measured from the player rather than
        // from the bomb.
        Ray r = new Ray(_transform.position, _transform.forward); 
        if(_player != null)
        {
            r.origin = new Vector3(_player.transform.position.x, r.origin.y, _player.transform.position.z);//플레이어 있는 방향으로
        }
        // When nothing in the mask is hit, _dist stays at 10000, and only the lifetime or a
        // collision ends the flight.
        _dist = 10000f;
        RaycastHit hit;
        if(Physics.Raycast(r, out hit, Mathf.Infinity, _layerMask)) {
            _dist = hit.distance;
        }

        _spawnTime = Time.time;

        _body.SetActive( true );
        _smoke.SetActive( true );
        _smoke.particleSystem.emissionRate = 80f;
    }
    /// <summary>
    /// Damages each active NPC within _range of the blast whose controller is enabled and which is
    /// not yet dead. It then hits breakable obstacles in range with 100 times the damage. Setting
    /// smoke emission to 0 stops new particles while existing ones fade.
    /// </summary>
    void Attack() {    
        AudioClip clip = Resources.Load("Sound/Soldier_Grenadelauncher_boom") as AudioClip;
        MonoSingleton<SoundMGR>.instance.PlayEFM(clip, transform.position);		

        GameObject obj = EffectPoolManager.instance.Instantiate("eff_launcher_attacked");
        obj.transform.position = transform.position;
        obj.transform.rotation = obj.transform.rotation;

        GameObject[] targets = GameObject.FindGameObjectsWithTag("NPC");
		for(int i=0; i < targets.Length; i++)
		{
			GameObject target = targets[i];
			
            if(target.activeSelf && Vector3.Distance(target.transform.position, transform.position) < _range) 
            {
                if (target.GetComponent<NPCController>().controller.enabled == true)
                {
                    if (target.GetComponent<NPCController>().IsDead() == false)
                    {
                        target.GetComponent<NPCController>().Hit(_damege, 0, _critical);

                    }
                }
			}
		}
		
        GameObject[] prob = GameObject.FindGameObjectsWithTag("Breakable_Obstacle");
		for(int i=0; i < prob.Length; i++)
		{
			GameObject target = prob[i];
			
            if (target.activeSelf && Vector3.Distance(target.transform.position, transform.position) < _range)
            {
                if (target.GetComponent<ProbController>().Hit(_damege * 100, 0, _critical))
                {
                }
			}
		}
		
		_body.SetActive( false );
        _smoke.particleSystem.emissionRate = 0;
    }
    /// <summary>
    /// At the default speed of 10 and lifetime of 0.45 seconds, the bomb travels about 4.5 units of
    /// distance budget before detonating on time.
    /// </summary>
    void Update() {
        if( !_body.activeSelf )
            return;

		Vector3 vmove = transform.forward * _speed * Time.deltaTime;
        _collisionFlags = _controller.Move(vmove);
        _collisionFlags = _controller.Move(vmove);

        // Counts the raycast length down by one frame's travel; going below zero triggers
        // detonation.
        _dist -= _speed * Time.deltaTime;
        if(Time.time > _spawnTime + _lifeTime || _dist < 0f) {
            _dist = 10000f;
            Attack();
        } else if(IsCollision()) {
            Attack();
        }
    }
	
    protected bool IsGrounded() {
        return (_collisionFlags & CollisionFlags.CollidedBelow) != 0;
    }
	private bool IsCollision()
	{
        return (_collisionFlags & (CollisionFlags.CollidedAbove | CollisionFlags.CollidedBelow | CollisionFlags.CollidedSides)) != 0;
    }

    /// <summary>
    /// A trigger contact with a breakable obstacle detonates the bomb even when the controller
    /// reports no collision.
    /// </summary>
    void OnTriggerEnter(Collider other) {
        if( other.gameObject.CompareTag("Breakable_Obstacle") ) {
            Attack();
        }
    }
}
