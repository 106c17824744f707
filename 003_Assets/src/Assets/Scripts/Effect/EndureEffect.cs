using UnityEngine;
using System.Collections;

// 불기둥 바닥: 켜져 있는 동안 주변 좀비를 계속 태운다
public class EndureEffect : MonoBehaviour
{
	public float _attack;
	public float _range = 2.0f;
	public float _duringTime = 3.0f;
	public float _tickTime = 0.5f;

	void OnEnable()
	{
		StartCoroutine(Burn());
	}

	IEnumerator Burn()
	{
		yield return null;	// 만든 쪽이 _attack 을 넣은 뒤
		for (float time = 0.0f; time < _duringTime; time += _tickTime)
		{
			AttackEffect.HitNPCs(transform.position, _range, _attack, false);
			yield return new WaitForSeconds(_tickTime);
		}
	}
}
