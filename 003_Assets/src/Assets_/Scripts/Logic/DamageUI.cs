/*
 * Removes its own game object three seconds after Start.
 */
using UnityEngine;
using System.Collections;

public class DamageUI : MonoBehaviour {

    public UILabel DamageLabel = null;

	// Use this for initialization
    void Start()
    {
        StartCoroutine("RunDamageUI");
    }

    IEnumerator RunDamageUI()
    {
        yield return new WaitForSeconds(3.0f);

        Destroy(this.gameObject);
    }
}
