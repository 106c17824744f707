using UnityEngine;

// 무술가 검: 공격 애니메이션의 타격 이벤트 (AttackAnimation.eventHit) 때 사거리 안의 좀비와 부서지는 장애물을 벤다. Skill_Sword 가 공격력 (GetAttack) 을 읽는다
public class Sword : WeaponObject
{
	void Awake()
	{
		_uID = 206;
		InitData();
	}

	public override void EventAttack(int n)
	{
		AttackEffect.HitNPCs(transform.position, GetRange(), GetAttack(), IsCritical());
	}
}
