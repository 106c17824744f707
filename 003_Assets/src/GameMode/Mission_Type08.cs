using UnityEngine;

// 방어 (좀비 ZOMBIETYPE.DEFENCE 가 노리는 GOAL): clearTime 초 동안 GOAL 이 하나라도 남아 있으면 승리
public class Mission_Type08 : Mission_Base {

	public int clearTime = 120;

	protected override void _AwakeSetting()
	{
		_nMissionTypeID = 8;
	}

	void Start()
	{
		base.Start();
		_bShowTimer = true;
	}

	protected override void _checkTimeCheck()
	{
		_missionTime = (int)(clearTime - _fDeltaTime);
		if (_missionTime < 0)
		{
			_missionTime = 0;
			ClearMission();
		}
	}

	protected override void _checkMissionSuccess()
	{
		foreach (GameObject goal in GameObject.FindGameObjectsWithTag("GOAL"))
		{
			CharController cc = goal.GetComponent<CharController>();
			if (goal.activeSelf && (cc == null || !cc.IsDead())) return;
		}
		FailMission();
	}
}
