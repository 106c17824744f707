using UnityEngine;
using System.Collections.Generic;

// 싱글 존 (UIPageMGR 의 "UI_SINGLEZONE"): 고른 난이도의 랜덤 미션을 정하고, 하트를 쓴 뒤 게임을 연다
public class UI_SINGLEZONE : MonoSingleton<UI_SINGLEZONE>
{
	public Zombie.MISSION_LEVEL _Level = Zombie.MISSION_LEVEL.NONE;

	// 난이도가 바뀌었다: 지도와 미션 종류를 새로 뽑는다
	public void ResetMissionInfo()
	{
		int mapid, typeid;
		PickMission(out mapid, out typeid);
		Zombie.RANDOMMISSION_TYPE type = (Zombie.RANDOMMISSION_TYPE)CSVLoader<MissionTypeTable>.instance.GetData()[typeid].TypeText;
		MonoSingleton<Zombie>.instance.SetCurrentMissionInfo(type, _Level, mapid, typeid);
	}

	// 랜덤 지도 하나와 미션 종류 하나 (미션 지도 탐색 UI_MAPZONE_TEST.StartSerchMap 도 쓴다)
	public static void PickMission(out int mapid, out int typeid)
	{
		List<int> maps = new List<int>(CSVLoader<MissionMapTable>.instance.GetData().Keys);
		List<int> types = new List<int>(CSVLoader<MissionTypeTable>.instance.GetData().Keys);
		mapid = maps[Random.Range(0, maps.Count)];
		typeid = types[Random.Range(0, types.Count)];
	}

	// UI_LOBBY_SingleZone.SelectMission 이 하트를 쓴 뒤: 보상을 정하고 미션 지도 씬으로
	public void StartMission(GameObject missionInfo)
	{
		Zombie zombie = MonoSingleton<Zombie>.instance;
		zombie.MissionRewardID = CSVLoader<MissionTypeTable>.instance.GetData()[zombie._CurMissionTypeID].Reward;
		LoadingScene.instance.nextScene = CSVLoader<MissionMapTable>.instance.GetData()[zombie._CurMissionMapID].MapSceneName;
		LoadingScene.instance.run(false);
		if (missionInfo != null) missionInfo.SetActive(false);
	}
}
