/*
 * Handles the toggle of a mission button. When the toggle turns on, this button's MISSION_LEVEL is
 * pushed to UI_SINGLEZONE and its mission info is refreshed. A separate handler hides the back
 * sprite while the toggle is on and shows it again while it is off.
 */
using UnityEngine;

public class UI_LOBBY_Missionbutton : MonoBehaviour {

    public GameObject[] _MissionTypeSprite = new GameObject[4];
    public UILabel _Goal_txt;
    public UILabel _Desc_txt;
    public UILabel _Reward_txt;
    public UILabel _Level_txt;

    public GameObject _BackSprite;

    public Zombie.MISSION_LEVEL _MissionLevel;

    public UI_LOBBY_Missionbutton _Ui_lobby_missionbutton;

    // 미션의 레벨을 받아온다.
    public void ClickMission(GameObject obj)
    {
        // Only selection acts here; turning the toggle off leaves the level already set in
        // UI_SINGLEZONE unchanged.
        if(obj.GetComponent<UIToggle>().value == true)
        {
            UI_SINGLEZONE.instance._Level = _MissionLevel;
            UI_SINGLEZONE.instance.ResetMissionInfo();
        }
    }

    public void ChangeValueTogglr(GameObject obj)
    {
        if (obj.GetComponent<UIToggle>().value == true)
        {
            _BackSprite.SetActive( false );
        }
        else
        {            
            _BackSprite.SetActive( true );
        }
    }
	
}
