/*
 * Hands this object back to the prop pool through its sibling AutoDestuctProp once OnFinished is
 * called.
 */
using UnityEngine;

public class AuroDestuctLabelObject : MonoBehaviour {

	private AutoDestuctProp _Autodestuctprop;
	
	// Use this for initialization
	void Start ()
	{
		_Autodestuctprop = GetComponent<AutoDestuctProp> ();
	}
	
	public void OnFinished() {
		
		_Autodestuctprop.Remove ();
	}
}
