using UnityEngine;

// PVP (MissionTable.type 7): 지정한 좀비(clearKillObjName)를 clearKillCnt 만큼 먼저 잡으면 승리
public class Mission_Type07 : Mission_Base {

	public int clearFailTimer;
	public string[] clearKillObjName = new string[1];
	public int[] clearKillCnt = new int[1];
	public int MaxZombieCnt;
	public int CurRemainZombieCnt;

	protected override void _AwakeSetting()
	{
		_nMissionTypeID = 7;
	}

	void Start()
	{
		base.Start();
		_fFailTimer = clearFailTimer;
		_bShowTimer = clearFailTimer > 0;
	}

	protected override void _startMission()
	{
		MaxZombieCnt = 0;
		for (int i = 0; i < clearKillCnt.Length; ++i)
			MaxZombieCnt += clearKillCnt[i];
		CurRemainZombieCnt = 0;
	}

	public override void KillZombie(GameObject killedObj)
	{
		for (int i = 0; i < clearKillObjName.Length && i < clearKillCnt.Length; ++i)
		{
			if (clearKillCnt[i] <= 0 || killedObj.name != clearKillObjName[i] + "(Clone)") continue;
			clearKillCnt[i]--;
			CurRemainZombieCnt++;
			if (CurRemainZombieCnt >= MaxZombieCnt) ClearMission();
			return;
		}
	}

	public override void UpdateMissionInfoUI()
	{
		if (UIObject != null && UIObject.Count > 0 && UIObject[0])
			UIObject[0].GetComponent<ProgressInfoWindow>().UpdateProgress(CurRemainZombieCnt, MaxZombieCnt);
	}
}
