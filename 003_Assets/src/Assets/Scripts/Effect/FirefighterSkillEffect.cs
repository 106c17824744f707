using UnityEngine;

// 소방관 캐릭터에 붙은 스킬 이펙트 목록 (Skill_ThrowAxe 가 켜고 끈다)
public class FirefighterSkillEffect : MonoBehaviour
{
	/// <summary>
	/// Starts as an empty array so loops over it work before anything is assigned.
	/// </summary>
	public GameObject[] _SkillEffects = new GameObject[0];
}
