using UnityEngine;
using System.Collections;

// 강도 스킬 TNT: 도화선이 타면 터져 주변 좀비와 장애물을 친다
public class TNTObject : MonoBehaviour
{
	public float _Attack;
	public float _range = 4.0f;
	public float _fuseTime = 2.0f;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(_fuseTime);
		GameObject effect = EffectPoolManager.instance.Instantiate("eff_bomb");
		if (effect) effect.transform.localPosition = transform.position;
		AttackEffect.HitNPCs(transform.position, _range, _Attack, false);
		Destroy(gameObject);
	}
}
