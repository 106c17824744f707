using UnityEngine;


/// <summary>
/// 맵 오브젝트 피격
/// </summary>
public class ObjectHitPoint : CharController
{
	public MissionObject root;

	#region INIT 
	protected void Awake()
	{
	}
	#endregion

	#region OVERRIDE
	protected override void LateUpdate()
	{
	}
	#endregion

	/// 이미 죽음
	public override bool IsDead()
	{
		return false;
	}

	/// 맵 오브젝트 피격
	public override bool Hit(float fPower, float fDelay, bool bCritical)
	{
		/// 죽은 좀비면 패스
		if (IsDead())
			return false;

		/// 디펜스 방식은 이렇게 하자		
		root.fEnergy -= fPower;

		/// 맵 게임 오브젝트에게 데미지를 받음
		if (root.fEnergy < 0)
		{
			/// 미션 오브젝트 파괴 실패 
			if (!IsDead())
			{
				ai.ChangeState(AI_BASE.AISTATE.DEAD);
				MonoSingleton<MainLogic>.instance.GameFail();
			}
		}

		return false;
	}
}
