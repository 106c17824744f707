/*
 * Fires a laser beam from this object for 10 seconds, damaging NPCs along it once per second while
 * the countdown runs. RunSkill starts the countdown; Attack shows the line and resets the hit
 * timer, and StopAttack hides it. Update scrolls the noise texture, shortens the beam to the first
 * Background hit, hits every NPC on the ray for 50 whenever the timer drops below zero, and hides
 * the line once the countdown ends.
 */
using UnityEngine;

public class Skill_HeavyCannon : SkillObject
{
	//발상하는 laserbeam
	private LineRenderer _lineRender;
	
	private float _attackSpeed = 1.0f;
	
	//The layer we must check when hitting objects
	private int _groundMask             = -5;
	private int _layerMask             	= -5;
	
	// Use this for initialization
	void Start () 
	{
		base.Start();
	}
	
	void Awake()
	{
		// Awake sets these fields itself and never calls InitData, so table values are not loaded
		// for this skill.
		_dir 						= (int)E_SKILL_DIR.E_FORWARD;
		
		_lineRender 				= GetComponent<LineRenderer>();
		_movement 					= true;

		// Shifting by the layer index gives a single-bit mask for the raycasts.
		_groundMask 				= 1 << LayerMask.NameToLayer("Background");
		_layerMask 					= 1 << LayerMask.NameToLayer("NPC");
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(_runningTime > 0)
		{
			renderer.material.SetTextureOffset ("_NoiseTex", new Vector2(Time.time * -0.5f, 0.0f));
			
			Ray r 							= new Ray(transform.position, transform.forward);
			
			RaycastHit groundHit;
			float dist 						= 1000.0f;
			
			if (Physics.Raycast(r, out groundHit, Mathf.Infinity, _groundMask))
			{
				dist 						= groundHit.distance;
			}
			
			// The endpoint is in the line's local space; 1000 is used when no Background is hit.
			_lineRender.SetPosition(1, Vector3.forward * dist);
			

			_attackSpeed -= Time.deltaTime;
			
			// Hit timer: one damage tick each time a second has elapsed.
			if(_attackSpeed < 0.0f)
			{
				_attackSpeed 			= 1.0f;
				
				RaycastHit[] hits 		= Physics.RaycastAll(r, dist, _layerMask);
				
				for(int i = 0; i < hits.Length; ++i)
				{
					NPCController controller 		= hits[i].collider.gameObject.GetComponent<NPCController>();
					if(controller != null)
					{
						controller.Hit(50.0f, 0.0f, false);
					}
				}
			}
			
			_runningTime -= Time.deltaTime;
			
			
			if(_gameObject.GetComponent<CharController>().IsDead() == true)
			{
				_runningTime = 0.0f;
			}
		}
		else
		{
			_lineRender.enabled = false;
		}
		
	}
	
	public override void RunSkill()
	{
		base.RunSkill();
		_runningTime = 10.0f;
		_type = 1;
	}
	public override void Attack()
	{
		_lineRender.enabled = true;
		_attackSpeed = 1.0f;
	}
	public override void StopAttack()
	{
		if(_lineRender != null)
			_lineRender.enabled = false;
	}
}
