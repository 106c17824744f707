/*
 * Specializes the shared NPC controller for a jumping zombie whose Spawn drops it onto the navmesh
 * from above. Awake sets the script ID and raises the NavMeshAgent acceleration to 100. Spawn
 * hides all mesh renderers and snaps the object to the nearest navmesh point within 5 units. A
 * frame later it shows the renderers again and slides the body down from 5 units above to that
 * point. Dead and RunDisappear share the teardown of the other controllers. In this type both drop
 * items when the END clip finishes, and only Dead also records statistics, score and blood.
 */
using UnityEngine;
using System.Collections;

public class JumperController : NPCController
{
	
	protected void Awake()
	{
		_nID = (int)NPC_SCRIPT.JUMPER_ZOMBIE;
		base.Awake();
		// Set after base.Awake, so it replaces whatever acceleration the agent has after the base
		// setup.
		_navMesh.acceleration = 100.0f;
	}
	
	protected override IEnumerator Spawn()
	{

		// Renderers stay hidden while the position is corrected. If the agent or the controller is
		// missing, they stay disabled.
		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		foreach( MeshRenderer mesh in meshes ) {
			mesh.enabled = false;
		}
		SkinnedMeshRenderer[] skinmeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach( SkinnedMeshRenderer skinmesh in skinmeshes ) {
			skinmesh.enabled = false;
		}

		
		if( _navMesh && _controller)
		{
			// The agent is disabled while the transform is moved directly, then re-enabled at the
			// corrected spot.
			_navMesh.enabled = false;
			
			NavMeshHit nearesthit;
			// Searches a 5-unit radius over all areas (mask -1); if no point is found, the
			// position is left unchanged.
			if( NavMesh.SamplePosition ( transform.position,out nearesthit,5.0f,-1) )
			{
				transform.position = nearesthit.position;
			}
			
			_navMesh.enabled = true;

			// One frame passes with the agent re-enabled before the meshes reappear.
			yield return null;

			foreach( MeshRenderer mesh in meshes ) {
				mesh.enabled = true;
			}
			foreach( SkinnedMeshRenderer skinmesh in skinmeshes ) {
				skinmesh.enabled = true;
			}

			Vector3 kStartPos = new Vector3(transform.position.x,transform.position.y,transform.position.z);
			
			// Drops from 5 units at 20 units per second, about 0.25 s. At 60 fps each frame lowers
			// it by about 0.33, so roughly 15 frames.
			float fHeight = 5;
			while( fHeight > 0 )
			{
				fHeight -= Time.deltaTime*20f;
				transform.position = new Vector3(kStartPos.x,kStartPos.y + fHeight,kStartPos.z); 
				yield return null;
			}
			// The last step can overshoot below the start point, so the exact start position is
			// restored.
			transform.position = kStartPos;
			_animator.SetBool("JUMP",false);

			// Spawn lasts one more second after landing.
			yield return new WaitForSeconds(1);
			
			GameObject _pc = GameObject.FindGameObjectWithTag("Player");
		}
	}
	

	public override IEnumerator RunDisappear() {
		if( _weaponObject) {
			_weaponObject.SetActive(false);
		}

		_animator.SetBool(_deadFlag,true);
		_navMesh.enabled = false;
		_controller.enabled = false;

		while( true ) {
			AnimatorStateInfo nextState = _animator.GetNextAnimatorStateInfo(0);
			if(nextState.IsTag("END")) {
				_animator.SetBool(_deadFlag,false);
				break;
			}
			yield return null;
		}

		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();

		while( true ) {
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			// Here RunDisappear drops items too, as soon as the END clip completes.
			if(_info.IsTag("END") && _info.normalizedTime >= 1.0f ) {
				ItemDropp();
				float fEffectTime = 0.0f;
				while( fEffectTime < 2 ) {
					fEffectTime+=Time.deltaTime;

					foreach(SkinnedMeshRenderer mesh in meshes) {
						mesh.material.SetFloat("_HideValue",fEffectTime);
					}
					yield return null;
				}

				_animator.SetBool(_deadFlag,false);

				foreach(SkinnedMeshRenderer mesh in meshes) {
					mesh.material.SetFloat("_HideValue",0);
				}

				gameObject.SetActive(false);
				break;
			}

			yield return null;
		}
	}
	

	public override IEnumerator Dead()
	{
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.ENEMY_KILL] += 1;
		UserDataMgr.instance.userGameInfo.playGameData[(int)PLAYGAME_LOG.NPC_JumpingZombie_Kill] += 1;
		
		if(_IsEventNPC == false)
			MainLogic.instance.AddKill(gameObject, _score);
		
		// µł̧°̂ ±̧Á
		GameObject effect = Resources.Load("Prefab/fx/eff_bloodsplash") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		effectClon.transform.localPosition = _transform.localPosition + new Vector3(0,0.1f,0);
		
		yield return null;
		
		if( _weaponObject)
		{
			_weaponObject.SetActive(false);
		}
		
		_animator.SetBool(_deadFlag,true);
		_navMesh.enabled = false;
		_controller.enabled = false;
		
		// µđ½Ăż¾Éô ³¡³
		while( true )
		{
			AnimatorStateInfo nextState = _animator.GetNextAnimatorStateInfo(0);
			if(nextState.IsTag("END"))
			{
				_animator.SetBool(_deadFlag,false);
				break;
			}
			yield return null;
		}
		
		SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		
		while( true )
		{
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			// The END state must finish playing before items drop and the two-second fade begins.
			if(_info.IsTag("END") && _info.normalizedTime >= 1.0f )
			{
				ItemDropp();
				float fEffectTime = 0.0f;
				while( fEffectTime < 2 )
				{
					fEffectTime+=Time.deltaTime;
					
					foreach(SkinnedMeshRenderer mesh in meshes)
					{
						mesh.material.SetFloat("_HideValue",fEffectTime);
					}
					yield return null;
				}
				
				_animator.SetBool(_deadFlag,false);
				
				foreach(SkinnedMeshRenderer mesh in meshes)
				{
					mesh.material.SetFloat("_HideValue",0);
				}
				
				// Refreshing
				gameObject.SetActive(false);
				break;
			}

			yield return null;
		}
		
	}
}
