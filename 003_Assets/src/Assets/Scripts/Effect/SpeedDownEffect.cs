/*
 * Slows nearby characters for a limited window after this object starts. Start launches two
 * coroutines that share _bSlowEnable. One waits fSlowActiveDelay, then once per second slows each
 * tagged character within fSlowRange. The other waits the delay plus fSlowEndTIme, clears the
 * flag, and releases the slow from every tagged character, passing this object as the source in
 * both calls.
 */
using UnityEngine;
using System.Collections;


public class SpeedDownEffect : MonoBehaviour
{
	/// <summary>
	/// Radius measured on the X/Z plane only, so height differences are ignored.
	/// </summary>
	public float fSlowRange = 1.6f;
	public float fSlowActiveDelay = 2.0f;
	/// <summary>
	/// Length of the slow window after the delay; with the defaults the slow ends about 7 seconds
	/// after the first frame (2 + 5).
	/// </summary>
	public float fSlowEndTIme = 5.0f;

	protected bool _bSlowEnable = true;

	private void Start()
	{
		StartCoroutine( StartSlowToPCs() );
		StartCoroutine( StopSlowToPCs() );
	}

	private void OnDestroy() 
	{
	}

	protected IEnumerator StopSlowToPCs()
	{
		yield return null;
		yield return new WaitForSeconds( fSlowActiveDelay + fSlowEndTIme );
		// Clearing this flag ends the apply loop at its next check and also blocks a pending
		// SetSlowCondition in the range test.
		_bSlowEnable = false;
		StopCoroutine( StartSlowToPCs() );

		yield return null;

		GameObject[] _decoy = GameObject.FindGameObjectsWithTag( "DECOY" );
		GameObject[] _opc = GameObject.FindGameObjectsWithTag( "OPC" );
		GameObject[] _missionNPC = GameObject.FindGameObjectsWithTag( "MISSION_NPC" );

		int nTotal = _decoy.Length + _opc.Length + _missionNPC.Length;
		int n = 0;

		GameObject[] _targets = new GameObject[ nTotal ];

		foreach( GameObject tar in _opc )
		{
			_targets[n] = tar;
			n++;
		}

		foreach( GameObject tar in _decoy )
		{
			_targets[n] = tar;
			n++;
		}

		foreach( GameObject tar in _missionNPC )
		{
			_targets[n] = tar;
			n++;
		}

		// Every tagged character is released, not only those in range, so a target that has left
		// the area is still cleared.
		foreach( GameObject tar in _targets )
		{
			if( tar != null )
			{
				CharController _cont = tar.GetComponent<CharController>();

				if( _cont ) // Possible됬던 놈들 다 풀어버린다.
				{
					_cont.ClearSlowCondition( this.gameObject );
				}
			}
		}
	}

	protected IEnumerator StartSlowToPCs()
	{
		yield return null;
		yield return new WaitForSeconds( fSlowActiveDelay );

		while( _bSlowEnable )
		{
			GameObject[] _decoy = GameObject.FindGameObjectsWithTag( "DECOY" );
			GameObject[] _opc = GameObject.FindGameObjectsWithTag( "OPC" );
			GameObject[] _missionNPC = GameObject.FindGameObjectsWithTag( "MISSION_NPC" );

			int nTotal = _decoy.Length + _opc.Length + _missionNPC.Length;
			int n = 0;

			GameObject[] _targets = new GameObject[ nTotal ];

			foreach( GameObject tar in _opc )
			{
				_targets[n] = tar;
				n++;
			}

			foreach( GameObject tar in _decoy )
			{
				_targets[n] = tar;
				n++;
			}

			foreach( GameObject tar in _missionNPC )
			{
				_targets[n] = tar;
				n++;
			}

			foreach( GameObject tar in _targets )
			{
				if( tar != null )
				{
					CharController _cont = tar.GetComponent<CharController>();

					if( _cont && _cont.ai && ( !_cont.ai.isDamageable() ) ) // 무적이면 필요없다.
					{
						continue;
					}

					float fTempDist = Vector2.Distance( new Vector2( tar.transform.position.x, tar.transform.position.z ), new Vector2( this.transform.position.x, this.transform.position.z ) );

					if( _cont && fTempDist <= fSlowRange && _bSlowEnable ) // 적에게서 범위 안에 있을 때
					{
						_cont.SetSlowCondition( this.gameObject, fSlowRange, 0.5f );
					}
				}
			}

			// Slow is reapplied once per second, so a target entering the radius is slowed within
			// about a second.
			yield return new WaitForSeconds( 1.0f );
		}
	}
}
