/*
 * Shows the PVE mission picker. On enable it collects the ids of MissionTable rows whose type is 6
 * and selects the current one. The next and previous buttons then cycle through that list,
 * wrapping at both ends. The selected mission id is held on the Zombie singleton through
 * SetMission. ChangeMission reads it back and finds the map sprite and name through MissionTable,
 * MapTable and GameTextTable. The shared back button is pointed at this object so it returns to
 * squad mode.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class LobbyPVE : MonoBehaviour
{
  public UISprite _missionMap;
  private int     _curMissionIndex;
  public UILabel  _missionName;
  private List<int> _missionList = new List<int>();
  
  public GameObject _backBtn;
  
  private void OnClickStart()
  {
    LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;

    //임시코드 데모시연용
    LoadingScene.instance.nextScene = "game_Test";
    
    LoadingScene.instance.run(false);
  }
  
  private void OnClickSQUAD()
  {
    MonoSingleton<LobbyScene>.instance.OnModeChange(LobbyScene.E_LOBBY_MODE.E_LOBBY_SQUAD);
  }
  
  private void ChangeMission()
  {
    int missionID = MonoSingleton<Zombie>.instance.GetMission();
    
    // The sprite name is built from mapID, e.g. mapID 3 gives "mission_3". The name takes three
    // lookups: mission to mapID, map to nameID, and nameID to desc.
    _missionMap.spriteName = "mission_" + CSVLoader<MissionTable>.instance.GetData()[missionID].mapID.ToString();

    _missionName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[missionID].mapID].nameID].desc;
  }
  
  private void OnClickNextMission()
  {
    // Wraps forward: with 3 missions, index 2 becomes 3, which is reset to 0.
    _curMissionIndex += 1;
    
    if(_curMissionIndex >= _missionList.Count)
    {
      _curMissionIndex = 0;
    }

    MonoSingleton<Zombie>.instance.SetMission(_missionList[_curMissionIndex]);    
    ChangeMission();
  }
  
  private void OnClickPreMission()
  {
    // Wraps backward: index 0 becomes -1, which is reset to Count - 1.
    _curMissionIndex -= 1;
    
    if(_curMissionIndex < 0)
    {
      _curMissionIndex = _missionList.Count - 1;
    }
    
    MonoSingleton<Zombie>.instance.SetMission(_missionList[_curMissionIndex]);
    ChangeMission();
  }
  
	void OnEnable ()
  {
    // Rebuilt on each enable; the order follows the table dictionary's enumeration.
    _missionList.Clear();
    foreach(KeyValuePair<int, MissionTable.sData> kpair in CSVLoader<MissionTable>.instance.GetData())
    {
      if(kpair.Value.type == 6)
      {
        _missionList.Add(kpair.Key);
      }
    }
    
    // Coming from a mission of another type selects the first entry. Otherwise the stored
    // mission's position is searched for, falling back to 0 if it is not in the list.
    if(MonoSingleton<Zombie>.instance.GetMissionType() != 6)
    {
      //처음으로 PVE로 들어온 경우 리스트의 처음을 설정
      _curMissionIndex = 0;
      
      if(_missionList.Count > 0)
      {
        MonoSingleton<Zombie>.instance.SetMission(_missionList[_curMissionIndex]);  
      }
    }
    else
    {
      _curMissionIndex = 0;
      for(int i=0; i<_missionList.Count; i++)
      {
        if(_missionList[i] == MonoSingleton<Zombie>.instance.GetMission())
        {
          _curMissionIndex = i;
          break;
        }
      }
    }
    
    ChangeMission();
    
    // Rewires the shared back button's UIButtonMessage to call OnClickSQUAD on this object.
    _backBtn.SetActive(true);
    _backBtn.GetComponent<UIButtonMessage>().functionName = "OnClickSQUAD";
    _backBtn.GetComponent<UIButtonMessage>().target = gameObject;
  }
}
