/*
 * Drops this object straight down every frame until it reaches the target height. It then snaps to
 * that height, spawns a pooled hit effect, hits zombies and breakables in range once, and destroys
 * itself.
 */
using UnityEngine;

// 군인 스킬 포격: 하늘에서 떨어져 땅(_Targetpos 높이)에 닿으면 터진다
public class CannonBombEffect : MonoBehaviour
{
	public Vector3 _Targetpos;
	public float _Attack;
	public float _range = 5.0f;
	public float _speed = 30.0f;

	void Update()
	{
		Vector3 pos = transform.position;
		pos.y -= _speed * Time.deltaTime;
		// If this frame's step would pass the target height, the code falls through to the impact
		// below, so the fall never overshoots the ground.
		if (pos.y > _Targetpos.y)
		{
			transform.position = pos;
			return;
		}
		pos.y = _Targetpos.y;
		transform.position = pos;
		GameObject effect = EffectPoolManager.instance.Instantiate("eff_launcher_attacked");
		if (effect) effect.transform.position = pos;
		AttackEffect.HitNPCs(pos, _range, _Attack, false);
		Destroy(gameObject);
	}
}
