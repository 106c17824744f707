/*
 * While enabled, checks every half second and returns the effect to the effect pool once its
 * particle system, including children, has finished.
 */
using UnityEngine;
using System.Collections;

public class AutoDestuctEffect : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		StartCoroutine ("CheckIfAlive");
	}
	
	
	IEnumerator CheckIfAlive ()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.5f); 
			
			if(!particleSystem.IsAlive(true))
			{
				EffectPoolManager.instance.Remove(this.gameObject, this.gameObject.name);
			}
		}
	}
}
