/*
 * Returns this object to the prop pool, using its name as the pool key.
 */
using UnityEngine;

public class AutoDestuctProp : MonoBehaviour {

	public void Remove () {
		PropPoolManager.instance.Remove(this.gameObject, this.gameObject.name);
	}
}
