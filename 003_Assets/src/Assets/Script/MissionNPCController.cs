using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionNPCController : CharController {

	// Use this for initialization
	protected new void Awake () {
		base.Awake();
		// Hashes are computed once here so Update can set animator bools by id every frame.
		_forwardFlag = Animator.StringToHash("FORWARD");
		_runFlag = Animator.StringToHash("RUN");
	}
	
	protected new void Start () {
		base.Start();
		
		// Spawn and Update both use the agent, so it is fetched or added here if the base class
		// did not set it.
		if(_navMesh == null) {
			_navMesh = GetComponent<NavMeshAgent>();
			if(_navMesh == null) {
				_navMesh = gameObject.AddComponent<NavMeshAgent>();
			}
		}

		StartCoroutine(Spawn());
	}
	
	void Update () {
		if(IsDead()) {
			return;
		}
		
		// Agent speed above 1.0 sets RUN, above 0.1 sets FORWARD, anything lower clears both; for
		// example 0.5 gives FORWARD only.
		if(_navMesh.velocity.magnitude > 1.0f) {
			_animator.SetBool(_runFlag, true);
			_animator.SetBool(_forwardFlag, false);
		} else if(_navMesh.velocity.magnitude > 0.1f) {
			_animator.SetBool(_runFlag, false);
			_animator.SetBool(_forwardFlag, true);
		} else {
			_animator.SetBool(_runFlag, false);
			_animator.SetBool(_forwardFlag, false);
		}
	}

	public NavMeshAgent GetNav() {
		return _navMesh;
	}

	protected virtual IEnumerator Spawn() {

		MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mesh in meshes) {
			mesh.enabled = false;
		}
		
		SkinnedMeshRenderer[] skinmeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer skinmesh in skinmeshes) {
			skinmesh.enabled = false;
		}
		
		if(_controller != null) {
			_controller.enabled = false;
		}
		
		// The agent is disabled while the transform is snapped to the nearest NavMesh point within
		// 5 units, then re-enabled a frame later. Renderers are shown again only inside this
		// branch, so both agent and controller are needed.
		if(_navMesh && _controller) {
			_navMesh.enabled = false;
			NavMeshHit nearesthit;
			if(NavMesh.SamplePosition(transform.position, out nearesthit, 5.0f, NavMesh.AllAreas))
				transform.position = nearesthit.position;
			
			yield return null;
			
			foreach(MeshRenderer mesh in meshes) {
				mesh.enabled = true;
			}
			
			foreach(SkinnedMeshRenderer skinmesh in skinmeshes) {
				skinmesh.enabled = true;
			}
			
			_navMesh.enabled = true;
			_navMesh.angularSpeed = 240.0f;
			// Agent speed is taken from the inherited speed field.
			_navMesh.speed = speed;
			
			if(_controller != null) {
				_controller.enabled = true;
			}
			_navMesh.Resume();
		}
		
		yield return null;
	}

	public override IEnumerator Dead() {
		
		_navMesh.enabled = false;
		
		// The dead flag is set for one frame only, which starts the transition without holding it.
		_animator.SetBool(_deadFlag, true);
		yield return null;
		
		_animator.SetBool(_deadFlag, false);
		yield return null;

		// Polling ends, and GameFail is called once, when a state tagged END reaches
		// normalizedTime 1.
		while(true) {
			AnimatorStateInfo _info = _animator.GetCurrentAnimatorStateInfo(0);
			if(_info.IsTag("END") == true && _info.normalizedTime >= 1.0f) {
				MonoSingleton<MainLogic>.instance.GameFail();
				break;
			}
			yield return null;
		}
	}
}
