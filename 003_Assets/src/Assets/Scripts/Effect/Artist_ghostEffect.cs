using UnityEngine;
using System.Collections;

// 무술가 스킬의 분신: 나타난 뒤 잠시 후 주변 좀비를 한 번 친다
public class Artist_ghostEffect : MonoBehaviour
{
	public float _attack;
	public float _range = 2.0f;
	public float _delay = 0.3f;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(_delay);
		AttackEffect.HitNPCs(transform.position, _range, _attack, false);
	}
}
