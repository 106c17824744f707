/*
 * NGUI position tween that moves only local Y, blending from.y toward to.y by factor, leaving X
 * and Z untouched.
 */
using UnityEngine;

/// <summary>
/// Tween the object's local position.
/// </summary>

[AddComponentMenu("NGUI/Tween/PositionY")]
public class TweenPositionY : TweenPosition
{
	protected override void OnUpdate (float factor, bool isFinished)
	{
		Vector3 test = cachedTransform.localPosition;
		test.y = from.y * (1f - factor) + to.y * factor;
		cachedTransform.localPosition = test;
	}
}
