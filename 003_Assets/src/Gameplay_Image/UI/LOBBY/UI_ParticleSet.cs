/*
 * Sets render queue 4000 on the material of this object's particle system and on every particle
 * system and trail renderer in its hierarchy. This makes them render after materials with lower
 * queues.
 */
using UnityEngine;

public class UI_ParticleSet : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		GetComponent<ParticleSystem>().renderer.material.renderQueue = 4000;
		// GetComponentsInChildren also returns this object's own Transform, so its particle system
		// is set again in the loop.
		Transform[]childs = gameObject.GetComponentsInChildren<Transform>();
		if(childs != null){
			foreach( Transform child in childs ){
				ParticleSystem _tempParticle = child.gameObject.GetComponent< ParticleSystem>();
				TrailRenderer _tempTrailRender = child.gameObject.GetComponent<TrailRenderer>();
				if(_tempParticle != null)
				{
					_tempParticle.renderer.material.renderQueue = 4000;
				}
				if(_tempTrailRender != null)
				{
					_tempTrailRender.renderer.material.renderQueue = 4000;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
