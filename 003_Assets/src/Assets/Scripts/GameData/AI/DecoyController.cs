/*
 * Keeps a decoy alive for _lifeTime seconds, then spawns a death effect 0.1 units above it and
 * destroys it. Hits are ignored, so the decoy cannot be worn down while it lasts.
 */
using System.Collections;
using UnityEngine;

/// 더미 클래스
public class DecoyController : CharController
{
	public float _lifeTime;

	#region INIT 
	protected void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	protected void Start()
	{
		StartCoroutine(Alive());
	}

	#endregion

	/// 살아있는 동안
	private IEnumerator Alive()
	{
		yield return new WaitForSeconds(_lifeTime);

		GameObject effect = Resources.Load("Prefab/fx/eff_decoydie") as GameObject;
		GameObject effectClon = Instantiate(effect) as GameObject;
		effectClon.transform.localPosition = transform.localPosition + new Vector3(0.0f, 0.1f, 0.0f);
		Destroy(gameObject);

		yield break;
	}

	/// <summary>
	/// Returning false without touching health means hits never register on the decoy.
	/// </summary>
	public override bool Hit(float fPower, float fDelay, bool bCritical)
	{
		return false;
	}

	#region OVERRIDE

	protected override void LateUpdate()
	{
		base.LateUpdate();
	}
	#endregion
}
