using UnityEngine;

// 랜덤 미션 지도 (UIPageMGR 의 "UI_MAPZONE"): 타일마다 서버의 미션 하나 (UserDataMgr.missionInfo, 자리 = _AreaNum),
// 올린 타일은 하나만, 타일을 고르면 미션 브리핑. 탐색 (UI_MAPZONE_SERCH) 은 빈 미션 타일에 새 미션을 서버에 더한다.
public class UI_MAPZONE_TEST : MonoSingleton<UI_MAPZONE_TEST>
{
	public enum BTN_AREA
	{
		NONE_ = 0,		// 지도 밖 (미션 버튼) / 고르지 않음
		MAP_,			// 지도 위 미션을 놓는 타일 (FindAroundTile 은 같은 구역의 타일끼리)
	}

	public UI_SINGLEZONE_tile[] _Tiles = new UI_SINGLEZONE_tile[0];
	public UI_MAPZONE_MissionBrief _MissionBrief;
	public int _SerchMissionCnt = 3;	// 한 번 탐색에 더하는 미션 수

	void OnEnable()
	{
		ResetMapzone();
	}

	void Update()
	{
		// 서버에서 미션 타일을 받았다 (NordeRenProtocol 이 missionInfo 를 채우고 표시)
		if (MonoSingleton<Zombie>.instance._MissionInfoSet)
		{
			MonoSingleton<Zombie>.instance._MissionInfoSet = false;
			ResetMapzone();
		}
	}

	public void ResetMapzone()
	{
		ResetButtonState();
		foreach (UI_SINGLEZONE_tile tile in _Tiles)
		{
			tile.ResetButton();
			foreach (MIssionTileInfo info in MonoSingleton<UserDataMgr>.instance.missionInfo.Values)
			{
				if (info._AreaNum == tile._TileNum) tile.InitButton(info._UID, info._Level, info._MapID, info._TypeID);
			}
		}
	}

	// 누른 타일 말고 올라가 있는 타일은 내린다
	public void ToggleButton(int totalNum)
	{
		foreach (UI_SINGLEZONE_tile tile in _Tiles)
		{
			if (tile._TotalNul != totalNum) LowerTile(tile);
		}
	}

	public void ResetButtonState()
	{
		foreach (UI_SINGLEZONE_tile tile in _Tiles) LowerTile(tile);
		MonoSingleton<Zombie>.instance.ResetCurMissionTileInfo();
	}

	public void SetMissionBriefTileInfo()
	{
		_MissionBrief.SetTileInfo();
	}

	public void ShowMissionBriefInfo()
	{
		_MissionBrief.gameObject.SetActive(true);
		_MissionBrief.InitMissionBriefInfo();
	}

	public void StartSerchMap()
	{
		Zombie zombie = MonoSingleton<Zombie>.instance;
		int added = 0;
		foreach (UI_SINGLEZONE_tile tile in _Tiles)
		{
			if (added >= _SerchMissionCnt) break;
			if (tile._BtnArea == BTN_AREA.NONE_ || tile._IsAssign) continue;
			int level = Random.Range((int)Zombie.MISSION_LEVEL.EASY_, (int)Zombie.MISSION_LEVEL.HARD_ + 1);
			int mapid, typeid;
			UI_SINGLEZONE.PickMission(out mapid, out typeid);
			MonoSingleton<NordeRenProtocol>.instance.SendUserMissionTileInfo(tile._TileNum, mapid, typeid, level);
			tile._IsAssign = true;
			added++;
		}
		zombie._IsRescan = false;
		zombie._AddMissionCnt = 0;
	}

	// 더한 미션 하나가 서버에 들어갔다 (SendUserMissionTileInfo 의 태그): 미션 타일을 다시 받는다
	void OnRecvMission()
	{
		MonoSingleton<NordeRenProtocol>.instance.SendUserMissionTileInfo();
	}

	private void LowerTile(UI_SINGLEZONE_tile tile)
	{
		if (tile._BtnState == UI_SINGLEZONE_tile.BTN_STATE.UP_ && tile.gameObject.activeInHierarchy)
		{
			tile.StartCoroutine(tile.ButtonDown());
		}
	}
}
