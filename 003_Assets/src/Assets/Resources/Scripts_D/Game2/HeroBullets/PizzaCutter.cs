/*
 * Melee blade weapon. Attack only counts swings toward reload, while the damage comes from
 * EventAttack. EventAttack scans tagged NPCs and breakable obstacles within range of this weapon
 * and damages them. An NPC must also lie inside a sector of AttackDgree around the player's
 * facing, or be within 0.1 units. Obstacles need only be in range. Each hit spawns a blade-impact
 * effect parented to the target.
 */
using System.Collections;
using UnityEngine;

public class PizzaCutter : WeaponObject {
	/// <summary>
	/// Sector angle passed to GetSectorInObject. Being public, Unity serializes it so it can differ
	/// per instance.
	/// </summary>
	public float AttackDgree = 30f;
	void Awake() {
		_uID = 205;
		InitData();
	}
	
	public override void Attack( Quaternion kDir, float fDist ) 
	{
		// No projectile or damage is dealt here, but the counter still drives reload the same way
		// as for the guns.
		_nFireCount ++;
		if( _nFireCount >= _nAMMO )
		{
			_nFireCount = 0;
			_bisReload = true;
		}
	}
	
	public override void EventAttack(int n) {
		GameObject [] temp_npcObject = GameObject.FindGameObjectsWithTag( "NPC" );
		foreach( GameObject temp_go in temp_npcObject )
		{
			// Range is measured from this weapon's transform, while the sector test uses the
			// player's position and forward.
			if( temp_go.activeSelf && _player != null && Vector3.Distance( temp_go.transform.position, this.transform.position ) < GetRange() )
			{
				if( GetSectorInObject(_player.transform.forward,_player.transform.position,temp_go.transform.position,AttackDgree))
				{
					TargetAttack(temp_go);
				}
				else if(Vector3.Distance(temp_go.transform.position,this.transform.position) <= 0.1f)
				{
					TargetAttack(temp_go);
				}
			}	
		}
		
		GameObject [] prob_npcObject = GameObject.FindGameObjectsWithTag( "Breakable_Obstacle" ); 
		foreach( GameObject temp_go in prob_npcObject )
		{
			if( temp_go.activeSelf && _player != null && Vector3.Distance( temp_go.transform.position, this.transform.position ) < GetRange() )
			{
					TargetAttack_Prob(temp_go);		
			}	
		}		
	}
	
	/// <summary>
	/// Skips NPCs whose controller is disabled or that are already dead. The effect takes the
	/// target's x and z but the weapon's height, and parenting makes it follow the target.
	/// </summary>
	void TargetAttack(GameObject obj)
	{	
		if( obj.GetComponent<NPCController>().controller.enabled && !obj.GetComponent<NPCController>().IsDead() )
		{
			obj.GetComponent<NPCController>().Hit(GetAttack(), 0f, IsCritical());
			GameObject fire = Resources.Load("Prefab/fx/eff_blade_attacked") as GameObject;
			GameObject fireClon = Instantiate( fire , new Vector3(obj.transform.position.x,this.transform.position.y,obj.transform.position.z), obj.transform.rotation ) as GameObject; 
			fireClon.transform.parent = obj.transform;
		}			
	}
	
	void TargetAttack_Prob(GameObject obj)
	{	
		// Broken obstacles are skipped, so an obstacle only takes hits while intact.
		if( !obj.GetComponent<ProbController>().IsBroken() )
		{
			obj.GetComponent<ProbController>().Hit(GetAttack(), 0f, IsCritical());
			
			Zombie.fxInstantiate( "Prefab/fx/eff_blade_attacked" , new Vector3(obj.transform.position.x,this.transform.position.y,obj.transform.position.z), obj.transform.rotation, obj.transform ); 
			
		}			
	}	
	
	public override void AttackStart()
	{
	
	}
	
	/// <summary>
	/// Deals two timed damage waves. After 0.25 s it hits in-range NPCs within 30 degrees of the
	/// player's facing. After another 0.5 s it hits any in-range NPC in front of the player, then
	/// waits 0.25 s before ending.
	/// </summary>
	IEnumerator RunEffect()
	{
			yield return new WaitForSeconds(0.25f);
			
			GameObject [] npcObject = GameObject.FindGameObjectsWithTag( "NPC" );
			foreach( GameObject obj in npcObject )
			{
				if( obj.activeSelf && _player != null && Vector3.Distance( obj.transform.position, this.transform.position ) < GetRange() )
				{
					float temp_theta = Vector3.Dot( (_player.transform.forward), ( ( obj.transform.position - _player.transform.position ) ).normalized ); 
		  		  // Acos yields 0 to 180 degrees, so only the 30-degree upper bound filters. For
		  		  // example, a dot of 0.9 gives about 25.8 degrees and the NPC is hit.
		  		  temp_theta = Mathf.Acos(temp_theta); 
		  		  
		   		  float temp_degree = temp_theta * Mathf.Rad2Deg;
		   		  if( temp_degree >= -30 && temp_degree <= 30)
		   		  {
						if( obj.GetComponent<NPCController>().controller.enabled && !obj.GetComponent<NPCController>().IsDead() )
						{
							obj.GetComponent<NPCController>().Hit(GetAttack(), 0f, IsCritical());
							GameObject fire = Resources.Load("Prefab/fx/eff_blade_attacked") as GameObject;
							GameObject fireClon = Instantiate( fire , new Vector3(obj.transform.position.x,this.transform.position.y,obj.transform.position.z), obj.transform.rotation ) as GameObject; 
							fireClon.transform.parent = obj.transform;
						}
					}
					else {
						Debug.Log(temp_degree.ToString());
					}
				}	
			}
			
			yield return new WaitForSeconds(0.5f);
			npcObject = GameObject.FindGameObjectsWithTag( "NPC" );
			foreach( GameObject obj in npcObject )
			{
				if( obj.activeSelf && _player != null && Vector3.Distance( obj.transform.position, this.transform.position ) < GetRange() )
				{
					// A positive dot product means the target is less than 90 degrees from the
					// player's forward.
					if( Vector3.Dot( _player.transform.forward, (obj.transform.position - _player.transform.position).normalized ) > 0 && obj.GetComponent<NPCController>().controller.enabled && !obj.GetComponent<NPCController>().IsDead())
					{
						obj.GetComponent<NPCController>().Hit(GetAttack(), 0f, IsCritical());
						GameObject fire = Resources.Load("Prefab/fx/eff_blade_attacked") as GameObject;
						GameObject fireClon = Instantiate( fire , new Vector3(obj.transform.position.x,this.transform.position.y,obj.transform.position.z), obj.transform.rotation ) as GameObject; 
						fireClon.transform.parent = obj.transform;
					}
				}
			}


			yield return new WaitForSeconds(0.25f);
	}
	
	/// <summary>
	/// Finishes immediately, so nothing runs after the swing.
	/// </summary>
	public override IEnumerator AttackEnd() {
	
		yield break;
	}
}
