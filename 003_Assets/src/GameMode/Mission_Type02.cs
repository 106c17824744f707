/*
 * Survival mission: it clears when clearTime seconds pass, and fails as soon as fewer than
 * clearAliveSquadCount players are alive.
 */
using UnityEngine;

public class Mission_Type02 : Mission_Base {

	public int clearTime = 120;	//< 120초 동안 버텨내면 승리
	public int clearAliveSquadCount = 4;

	protected override void _AwakeSetting()
	{
		_nMissionTypeID = 2;
	}

	void Start()
	{
		base.Start();
		_bShowTimer = true;
	}

	protected override void _checkTimeCheck()
	{
		if ( !_bShowTimer ) return;

		// Reaching zero here clears the mission instead of failing it; with clearTime 120 the
		// display starts at 2:00 and counts down.
		_missionTime = (int)(clearTime - _fDeltaTime);
		if (_missionTime < 0)
		{
			_missionTime = 0;	// 클리어시간 도달
			ClearMission();
		}
	}

	protected override void _checkMissionSuccess()
	{
		if (Zombie.instance.AlivingPlayerNum < clearAliveSquadCount )
		{
				FailMission();
		}
		
		_missionTime = (int)(clearTime - _fDeltaTime);
		if (_missionTime < 0)
		{
			_missionTime = 0;	// 클리어시간 도달
			ClearMission();
		}
	}
	public override void UpdateMissionInfoUI() {}
}
