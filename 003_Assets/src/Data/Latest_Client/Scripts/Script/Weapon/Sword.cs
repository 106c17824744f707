using UnityEngine;

// 무술가 검: Skill_Sword 가 공격력 (GetAttack) 을 읽는다
public class Sword : WeaponObject
{
	void Awake()
	{
		_uID = 206;
		InitData();
	}
}
