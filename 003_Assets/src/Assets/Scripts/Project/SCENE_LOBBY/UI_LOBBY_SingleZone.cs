using UnityEngine;

/// <summary>
/// Single play lobby panel: picks the missions and starts one after the heart check.
/// </summary>
public class UI_LOBBY_SingleZone : MonoBehaviour {

    public GameObject _MissionList;
    public GameObject _MissionInfo;

    //// 씬에 들어올시 기본값(현재 맵과 미션 타입으로 처리)
    void OnEnable()
    {
        //// 로비에서 싱글존을 선택하면 싱글미션으로 셋팅
        Zombie.instance.SetPlayMode(E_PLAY_MODE.E_PLAY_RANDOMMISSION);
        // Runs each time the panel is shown, after the play mode has been set.
        AutoSelectMIssion();
    }

    //// 미션 리스트에 있는 미션 버튼 전체를 검사하여 스스로 토글을 셋팅
    void AutoSelectMIssion()
    {
        foreach (GameObject item in _MissionList.GetComponent<UI_LOBBY_MissionList>()._MissionBtn)
        {
            // Simulates a click on every mission button, in list order.
            item.GetComponent<UI_LOBBY_Missionbutton>().ClickMission(item); //미션 버튼 클릭된 버튼 정보
        }
    }

    //// 미션 선정하고 하트가 체크후 게임 씬 넘어감
    //// 게임 생성전 넘겨줄 미션 정보들 셋팅 넘겨줌
    public void SelectMission()
    {
        // Same heart check and consumption as ReadyShopZone.StartGame, so change both together.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= Zombie.instance.NecessaryHeartCnt)
        {
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.cannedFood >= Zombie.instance.MaxHeartCnt)
            {
                MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_CANFOOD, Zombie.instance.NecessaryHeartCnt);
                Zombie.instance.StartCoroutine(Zombie.instance.SetHeartTime());
            }
            else
            {
                MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_CANFOOD, Zombie.instance.NecessaryHeartCnt);
                Zombie.instance._GameStartRemainTime = UI_COMMON.instance._CurRemainTime;
                Zombie.instance._GameStartTime = System.DateTime.Now;
            }

            // The consume request has already been sent before the mission starts.
            UI_SINGLEZONE.instance.StartMission(_MissionInfo);
        }
        else
        {
            Debug.Log("하트가 부족해!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
            NoticePopup.instance.Lack_Heart_MSG = "Looks like you need more Heart to buy equipment. Do you wish to buy more?";
        }
    }
}
