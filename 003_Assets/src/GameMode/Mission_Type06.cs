using UnityEngine;

// PVE (MissionTable.type 6): 좀비가 끝없이 나오는 동안 clearTime 초를 버티면 승리
public class Mission_Type06 : Mission_Base {

	public int clearTime = 180;

	protected override void _AwakeSetting()
	{
		_nMissionTypeID = 6;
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

	public override void UpdateMissionInfoUI()
	{
		if (UIObject != null && UIObject.Count > 0 && UIObject[0])
			UIObject[0].GetComponent<ProgressInfoWindow>().UpdateProgress((int)_fDeltaTime, clearTime);
	}
}
