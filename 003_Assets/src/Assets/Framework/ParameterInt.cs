/*
 * Stores two integer values in a ScriptableObject, both starting at zero.
 */
using UnityEngine;

public class ParameterInt : ScriptableObject {
	public int 		_value1;
	public int 		_value2;
	

	
	public ParameterInt () {
		_value1  = 0;
		_value2  = 0;
	}

}
