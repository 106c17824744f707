/*
 * Clears once MainLogic's kill count reaches clearKillCount, and shows a fail countdown only when
 * clearFailTimer is positive.
 */
using UnityEngine;

public class Mission_Type01 : Mission_Base {

	public	int		clearKillCount = 30;
	public	int		clearFailTimer;

	protected override void _AwakeSetting()
	{
		_nMissionTypeID = 1;
	}

	void Start()
	{
		base.Start();

		// Sets the target only after Awake in the base class has reset it to 0.
		MainLogic.instance.maxKillCount = clearKillCount;
		_fFailTimer = clearFailTimer;
		if( clearFailTimer <= 0)
			_bShowTimer = false;
		else
			_bShowTimer = true;
	}

	//! 임무 성공 검사
	protected override void _checkMissionSuccess()
	{
		if ( MainLogic.instance.GetKillCount() >= MainLogic.instance.maxKillCount )
		{
			ClearMission();
		}
	}
	public override void UpdateMissionInfoUI()
	{
		UIObject[0].GetComponent<ProgressInfoWindow>().UpdateProgress(MainLogic.instance.GetKillCount(), MainLogic.instance.maxKillCount);
	}
}
