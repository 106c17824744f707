/*
 * Moves a thrown projectile straight along its forward direction with a CharacterController.
 * Whenever it is not grounded, a scaled gravity pulls it down. It deactivates itself once its
 * lifetime has passed since the last activation. OnEnable resets its layer, speed, animation and
 * timer on each activation. Only the first trigger contact is handled: it stops the motion, moves
 * the object to the DECAL layer, stops the animation and damages a Player or OPC collider. A
 * raycast straight down keeps the optional shadow child on the ground.
 */
using UnityEngine;

public class SpannerScript : MonoBehaviour
{
	GameObject			_gameObject;
	Transform			_transform;
	float				_spawnTime;
	float				_lifeTime;
	protected CharacterController	_controller;
	protected CollisionFlags		_collisionFlags;
	private float	_speed = 2.0f;
	/// <summary>
	/// Set at activation to the distance of the first Background or PC hit ahead. Each frame it is
	/// reduced by the distance travelled, and it is reset to 10000 on deactivation.
	/// </summary>
	private float	_dist = 10000.0f;
	private int		_layerMask = -5;
	private ParticleSystem			_particle;

	private bool _isAttack = false;
	
	private Animation _animation;
	public GameObject _shadowObject;
	int		_damage = 1;

	bool	_critical = false;

	public void SetDamege( int nValue, bool bCritical )
	{
		_damage = nValue;
		_critical = bCritical;
	}
	
	public void SetLifeTime( float fTime )
	{
		_lifeTime = fTime;
	}
	
	void Awake()
	{
		// The default lifetime is 2 s. SetLifeTime overrides it, and OnEnable does not reset it,
		// so the value carries over to later activations.
		_lifeTime = 2.0f;
		_gameObject = gameObject;
		// Bit mask covering the Background and PC layers, used by the forward raycast in OnEnable.
		_layerMask = 1 << LayerMask.NameToLayer("Background") | 1 << LayerMask.NameToLayer("PC");
		_controller = GetComponent<CharacterController>();
		_particle = particleSystem;

		if (_particle)
		{
			_particle.Stop();
		}
		
		if (_transform == null)
		{
			_transform = transform;
		}
		
		_animation = GetComponentInChildren<Animation>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(!_isAttack)
		{
			// Multiplying by zero stops forward motion. Update then applies gravity at the 0.5
			// factor, so the projectile drops.
			_speed *= 0.0f;
			_isAttack = true;
			gameObject.layer = LayerMask.NameToLayer("DECAL");
			
			if (_animation)
			{
				_animation.Stop();
			}
			
			// Before the hit, the value set through SetDamege is replaced by damage_1 of table
			// entry 3. _critical still comes from SetDamege.
			_damage = CSVLoader<ZombieDamageTable>.instance.GetData()[3].damage_1;
			if(other.CompareTag("Player") || other.CompareTag("OPC"))
			{
				other.gameObject.GetComponent<PlayerController>().Hit( (float)_damage , 0.0f , _critical );
			}
		}
	}

	void OnEnable()
	{
		if (_transform == null)
		{
			_transform = transform;
		}
		
		// The layer is reset here because an earlier hit moved the object to DECAL.
		gameObject.layer = LayerMask.NameToLayer("NPC_WEAPON");
		
		_isAttack = false;
		// Each activation starts at speed 3, not the field's initial value of 2.
		_speed = 3.0f;
		if (_animation)
		{
			_animation.Play();
		}

		Ray ray = new Ray(_transform.position, _transform.forward);
		_dist = 10000.0f;
			
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, _layerMask))
		{	
			_dist = hit.distance;
		}
		
		_spawnTime = Time.time;
	}
	
	void Update()
	{
		// 무조건 앞으로 간다.
		Vector3 moveVector = transform.forward * _speed * Time.deltaTime;
		_collisionFlags = _controller.Move(moveVector);
		
		if (!IsGrounded())
		{
			if (_speed > 0.0f)
			{
				// In flight, gravity is scaled by 0.1, which gives a shallow drop. Once the speed
				// is zero it is scaled by 0.5.
				moveVector = Physics.gravity * Time.deltaTime * 0.1f;
			}
			else
			{
				moveVector = Physics.gravity * Time.deltaTime * 0.5f;
			}
			_collisionFlags = _controller.Move(moveVector);
		}

		// 그림자 오브젝트
		if (_shadowObject)
		{
			Ray ray = new Ray(_transform.position, -Vector3.up);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Background")))
			{
				Vector3 vec = _shadowObject.transform.localPosition;
				// Keeps the shadow 0.1 above the ground below. For example, ground 2.5 below gives
				// a local y of -2.4.
				vec.y = -hit.distance + 0.1f;
				_shadowObject.transform.localPosition = vec;
			}
		}
			
			_dist -= _speed * Time.deltaTime;
		
		// The lifetime is measured from _spawnTime, which OnEnable records.
		if (Time.time > _spawnTime + _lifeTime)
		{
			_dist = 10000.0f;
			
			_gameObject.SetActive(false);
		}
	}

	protected bool IsGrounded()
	{
		// Reflects only the collision flags from the most recent Move call.
		return (_collisionFlags & CollisionFlags.CollidedBelow) != 0;
	}
}
