using UnityEngine;

/// <summary>
/// 미션 오브젝트 생명 컨트롤
/// 일정에너지가 0되면 미션 실패로 한다.
/// </summary>
public class MissionObject : MonoBehaviour
{
	public float fEnergy = 500.0f;
}
