/*
 * Clears once set numbers of specific enemy types are killed, with an optional fail timer. Each
 * clearKillObjName entry pairs with the same index in clearKillCnt, and KillZombie counts those
 * down.
 */
using UnityEngine;

public class Mission_Type04 : Mission_Base {
	public	int clearFailTimer;
	public	string[] clearKillObjName = new string[1];
	public	int[] clearKillCnt = new int[1];
	private	int _nClearObjTypeCnt;
	public	int MaxZombieCnt;
	public	int CurRemainZombieCnt;

	protected override void _AwakeSetting() 
	{
		_nMissionTypeID = 4;
	}

	void Start () {
		base.Start ();
		_fFailTimer = clearFailTimer;
		if( clearFailTimer <= 0)
			_bShowTimer = false;
		else
			_bShowTimer = true;
	}

	protected override void _startMission ()
	{
		MaxZombieCnt = clearKillCnt[0];
		CurRemainZombieCnt = 0;

		// Only pairs present in both arrays are used. Unity names spawned copies with "(Clone)",
		// and each StartMission call appends that suffix again.
		_nClearObjTypeCnt = clearKillObjName.Length;
		if( _nClearObjTypeCnt > clearKillCnt.Length )
				_nClearObjTypeCnt = clearKillCnt.Length;

		for ( int i = 0 ; i < _nClearObjTypeCnt ; ++i )
		{
			clearKillObjName[i] +="(Clone)" ;
		}
	}

	public override void KillZombie(GameObject killedObj)
	{
		string objname = killedObj.name.ToString();
		bool bDetect = false;
		// With names {Runner} and counts {3}, three Runner(Clone) kills take the count to 0 and
		// clear the mission. Progress shows 3 of 3, because MaxZombieCnt comes only from index 0.
		for ( int i = 0 ; i < _nClearObjTypeCnt ; ++i )
		{
			if ( clearKillCnt[i] <= 0 ) continue;
			if ( clearKillObjName[i] == objname )
			{
				CurRemainZombieCnt++;
				clearKillCnt[i]--;
				bDetect = true;
				break;
			}
		}

		if ( bDetect )
		{
			for ( int i = 0 ; i < _nClearObjTypeCnt ; ++i )
			{
				if ( clearKillCnt[i] > 0 ) return;
			}

			ClearMission();
		}
	}

	protected override void _checkMissionSuccess()
	{
	}
	public override void UpdateMissionInfoUI()
	{
		UIObject[0].GetComponent<ProgressInfoWindow>().UpdateProgress(CurRemainZombieCnt, MaxZombieCnt);
	}
}
