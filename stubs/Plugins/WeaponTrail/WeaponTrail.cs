// Stand-in for the Pocket RPG WeaponTrail: keeps the trail time; nothing is drawn.
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
	public float time;
	public void StartTrail(float timeToTweenTo, float fadeInTime) => time = timeToTweenTo;
	public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed) => time = timeToTweenTo;
	public void ClearTrail() => time = 0f;
	public void Itterate(float itterateTime) { }
	public void UpdateTrail(float currentTime, float deltaTime) { }
}
