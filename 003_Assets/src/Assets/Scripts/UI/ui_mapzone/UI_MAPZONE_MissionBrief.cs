/*
 * Drives a mission-brief panel on the map zone. It copies the current mission's level, map, type,
 * tile and button area from Zombie.instance, then fills labels, location art and mission-type
 * icons from the CSV tables. SetBtnCharInfo and OnOK both turn difficulty and squad level into a
 * return time. When automation is on, OnOK spends canned food, deletes the mission and sends the
 * dispatch through NordeRenProtocol. SetTileInfo must run before InitMissionBriefInfo, which
 * indexes tables with the stored IDs, and disabling the panel clears the squad choice.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_MAPZONE_MissionBrief : MonoBehaviour
{
    public UILabel _Location_txt;
    public UILabel _Diffficulty_txt;
    public UILabel _Mission_txt;
    public UILabel _Reward_txt;
    public UILabel _Task_txt;

    public UISprite _AreaSprite;

    /// <summary>
    /// Shown by OnOK when automation is off, in place of a dispatch.
    /// </summary>
    public GameObject _ReadyShopZone;

    /// <summary>
    /// Button area of the selected tile; ResetTileInfo sets it to NONE_.
    /// </summary>
    UI_MAPZONE_TEST.BTN_AREA _BtnArea;

    //----------------
    public UILabel _MapID_txt;
    /// <summary>
    /// These labels are written only by the parameterless SetTileInfo, which shows the raw stored
    /// IDs, level and button area.
    /// </summary>
    public UILabel _TypeID_txt;
    public UILabel _Level_txt;
    public UILabel _TileNum_txt;
    public UILabel _BtnArea_txt;

    //----------- Dispatch -------------------
    public UISprite _DBtn_CharSprite;
    /// <summary>
    /// SetAutoMate forces this back off when no squad is selected, and OnDisable clears it.
    /// </summary>
    public UIToggle _DToggle_Automate;
    public GameObject _DSquadList;

    public UILabel _DLevel_txt;
    public UILabel _DTime_txt;

    /// <summary>
    /// SetShowSquadLIst flips this together with the active state of _DSquadList.
    /// </summary>
    public bool _IsShowList;

    // Object List
    public GameObject[] _MissionTypeSprite = new GameObject[4];


    /// <summary>
    /// Tile state stays -1 until SetTileInfo runs and returns to -1 after ResetTileInfo. _Level is
    /// read both as a Zombie.MISSION_LEVEL and as 0, 1 or 2 for Easy, Normal or Hard.
    /// </summary>
    int _Level = -1;
    int _MapID = -1;
    int _TypeID = -1;

    int _TileNum = -1;
    /// <summary>
    /// Base return times per difficulty, before the squad-level discount. They are passed to
    /// DateTimeManager for minutes and sent as the dispatch duration.
    /// </summary>
    float _EasyReturnTime = 1800;
    float _NormalReturnTime = 3600;
    float _HardReturnTime = 5400;

    private bool _IsAutomate;
    /// <summary>
    /// -1 means no squad is chosen; SetBtnCharInfo or SetBtnCharID sets it, and SetAutoMate and
    /// OnOK read it.
    /// </summary>
    public int _DispatchSquadID = -1;
    /// <summary>
    /// Only SetBtnCharInfo sets this, so OnOK's discount uses the level from the last call to it.
    /// </summary>
    private int _DispatchSquadLevel = 0;

    /// <summary>
    /// Toggles the squad list's visibility and keeps _IsShowList in step with it.
    /// </summary>
    public void SetShowSquadLIst()
    {
        if (_IsShowList)
        {
            _DSquadList.SetActive(false);
            _IsShowList = false;
        }
        else
        {
            _DSquadList.SetActive(true);
            _IsShowList = true;
        }
    }

    /// <summary>
    /// Shows the chosen squad on the dispatch button and previews its return time. The sprite goes
    /// to all three button states so hover and press keep the same picture. The base time is picked
    /// by _Level, then cut by squad level: none for 1-10, 10% for 11-20, 25% for 21-30, half above
    /// 30. For example, NORMAL 3600 at level 15 gives 3600 - 360 = 3240, and HARD 5400 at level 25
    /// gives 4050.
    /// </summary>
    public void SetBtnCharInfo(string spritename, int charid, int level)
    {
        _DBtn_CharSprite.spriteName = spritename;
        _DBtn_CharSprite.MakePixelPerfect();

        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().normalSprite = spritename;
        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().hoverSprite = spritename;
        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().pressedSprite = spritename;

        _DispatchSquadID = charid;
        _DispatchSquadLevel = level;
        _DLevel_txt.text = "LV" + level.ToString();
        float proTime = 0.0f;
        // If _Level matches none of the three cases, such as -1 after ResetTileInfo, proTime stays
        // 0.
        switch ((Zombie.MISSION_LEVEL)_Level)
        {
            case Zombie.MISSION_LEVEL.EASY_:
                proTime = _EasyReturnTime;
                break;
            case Zombie.MISSION_LEVEL.NORMAL_:
                proTime = _NormalReturnTime;
                break;
            case Zombie.MISSION_LEVEL.HARD_:
                proTime = _HardReturnTime;
                break;
        }
        // Levels below 1 fall through every branch and keep the full time.
        if (level >= 1 && level <= 10)
        {
            proTime = proTime;
        }
        else if (level >= 11 && level <= 20)
        {
            proTime = proTime - ((proTime * 10) / 100);
        }
        else if (level >= 21 && level <= 30)
        {
            proTime = proTime - ((proTime * 25) / 100);
        }
        else if (level > 30)
        {
            proTime = proTime - ((proTime * 50) / 100);
        }
        // 디스플레이 연출
        int min = DateTimeManager.instance.GetHeratTimerToMinute(proTime);
        int sec = DateTimeManager.instance.GetHeratTimerToSecond(proTime);
        _DTime_txt.text = string.Format("{0}Min", min.ToString());
    }

    /// <summary>
    /// Puts the button back to the lock sprite and clears the squad ID, which also stops
    /// SetAutoMate from enabling automation.
    /// </summary>
    public void ResetBtnCharInfo()
    {
        _DBtn_CharSprite.spriteName = "lock";
        _DBtn_CharSprite.MakePixelPerfect();

        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().normalSprite = "lock";
        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().hoverSprite = "lock";
        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().pressedSprite = "lock";

        _DispatchSquadID = -1;
        _DLevel_txt.text = "LV" + 0;
        _DTime_txt.text = "00:00";
    }

    /// <summary>
    /// Sets only the ID; the sprite, level and time labels stay as they are.
    /// </summary>
    public void SetBtnCharID(int charid)
    {
        _DispatchSquadID = charid;
    }

    /// <summary>
    /// Unlike SetBtnCharInfo, this skips MakePixelPerfect and leaves the level and time untouched.
    /// </summary>
    public void SetBtnCharSprite(string spritename)
    {
        _DBtn_CharSprite.spriteName = spritename;

        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().normalSprite = spritename;
        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().hoverSprite = spritename;
        _DBtn_CharSprite.gameObject.GetComponent<UIButton>().pressedSprite = spritename;
    }

    public void SetBtnCharLevel()
    { 

    }

    public void SetBtnCharReturnTime()
    { 

    }

    /// <summary>
    /// Blanks the level and time labels without touching the selected squad.
    /// </summary>
    public void SetDispatchInfo()
    {
        _DLevel_txt.text = string.Empty;
        _DTime_txt.text = string.Empty;
    }


    public bool IsAutomate
    {
        get { return _IsAutomate; }
        set { _IsAutomate = value; }
    }

    /// <summary>
    /// Re-evaluates the toggle each time the panel opens so _IsAutomate matches it.
    /// </summary>
    void OnEnable()
    {
        SetAutoMate();
    }

    /// <summary>
    /// Closing the panel drops the squad list, the chosen squad and automation, so the next opening
    /// starts with nothing selected.
    /// </summary>
    void OnDisable()
    {
        ResetDispatchList();
        ResetBtnCharInfo();

        _DToggle_Automate.value = false;
        _IsAutomate = false;
    }

    void ResetDispatchList()
    {
        _DSquadList.SetActive(false);
    }

    /// <summary>
    /// Automation turns on only when the toggle is checked and a squad is chosen; a checked toggle
    /// with _DispatchSquadID at -1 is unchecked again.
    /// </summary>
    public void SetAutoMate()
    {
        if (_DToggle_Automate.value)
        {
            if (_DispatchSquadID == -1)
            {
                _DToggle_Automate.value = false;
                _IsAutomate = false;
            }
            else
            {
                Debug.Log("_IsAutoMate ON");
                _IsAutomate = true;
            }
        }
        else
        {
            Debug.Log("_IsAutoMate OFF");
            _IsAutomate = false;
        }
    }

    /// <summary>
    /// With automation on and cannedFood at least NecessaryHeartCnt, this spends the food, deletes
    /// the current mission and sends a dispatch record. With too little food it sets the popup
    /// message and closes. With automation off it opens _ReadyShopZone instead.
    /// </summary>
    public void OnOK()
    {
        if (_IsAutomate)
        {
            if (UserDataMgr.instance.userGameInfo.cannedFood >= Zombie.instance.NecessaryHeartCnt)
            {
                NordeRenProtocol.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_CANFOOD, Zombie.instance.NecessaryHeartCnt);

                Debug.Log("------------------------------------------------AUTOMATE---------------------------------------------------------");
                // The mission UID is read before the tile fields are reloaded from
                // Zombie.instance.
                int del_uid = Zombie.instance.CurMissionObjectUID;
                NordeRenProtocol.instance.SendDelMission(del_uid);

                // Reloads tile state from the current mission, because _Level and _TypeID drive
                // the time and reward below.
                _Level = (int)Zombie.instance._CurMissionLevel;
                _MapID = Zombie.instance._CurMissionMapID;
                _TypeID = Zombie.instance._CurMissionTypeID;
                _TileNum = Zombie.instance._CurMissionTileNum;
                _BtnArea = Zombie.instance._CurMissionTileBtnArea;

                DispatchInfo dispachinfo = new DispatchInfo();
                // Creation time is stored as DateTime ticks of local time.
                dispachinfo._CTime = System.DateTime.Now.Ticks;
                float proTime = 0.0f;
                switch ((Zombie.MISSION_LEVEL)_Level)
                {
                    case Zombie.MISSION_LEVEL.EASY_:
                        proTime = _EasyReturnTime;
                        break;
                    case Zombie.MISSION_LEVEL.NORMAL_:
                        proTime = _NormalReturnTime;
                        break;
                    case Zombie.MISSION_LEVEL.HARD_:
                        proTime = _HardReturnTime;
                        break;
                }
                // Uses the same level bands as SetBtnCharInfo, applied to _DispatchSquadLevel.
                if (_DispatchSquadLevel >= 1 && _DispatchSquadLevel <= 10)
                {
                    proTime = proTime;
                }
                else if (_DispatchSquadLevel >= 11 && _DispatchSquadLevel <= 20)
                {
                    proTime = proTime - ((proTime * 10) / 100);
                }
                else if (_DispatchSquadLevel >= 21 && _DispatchSquadLevel <= 30)
                {
                    proTime = proTime - ((proTime * 25) / 100);
                }
                else if (_DispatchSquadLevel > 30)
                {
                    proTime = proTime - ((proTime * 50) / 100);
                }
                // 디스플레이 연출
                int min = DateTimeManager.instance.GetHeratTimerToMinute(proTime);
                int sec = DateTimeManager.instance.GetHeratTimerToSecond(proTime);
                _DTime_txt.text = string.Format("{0}Min", min.ToString());
                // The duration is truncated to int. The reward ID is the mission type's Reward
                // entry, the same index InitMissionBriefInfo uses for the reward text.
                dispachinfo._DTime = (int)proTime;
                dispachinfo._ResultID = CSVLoader<MissionTypeTable>.instance.GetData()[_TypeID].Reward;
                dispachinfo._SquadID = _DispatchSquadID;
                dispachinfo._Level = _Level;

                NordeRenProtocol.instance.SendUserDispatchInfo(dispachinfo._CTime, dispachinfo._DTime, dispachinfo._SquadID, dispachinfo._ResultID, dispachinfo._Level);
                // Marks the dispatched character with state 1.
                NordeRenProtocol.instance.SendStateInfoPerChar(_DispatchSquadID, 1);

                // 디스패치 연출
                this.gameObject.SetActive(false);
                // Hiding the panel first runs OnDisable, which clears the squad choice and toggle
                // before the map zone is reset.
                UI_MAPZONE_TEST.instance.ResetMapzone();

            }
            else
            {
                Debug.Log("하트가 부족해!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
                // Only the popup's message is set here; the panel then closes.
                NoticePopup.instance.Lack_Heart_MSG = "Looks like you need more Heart to buy equipment. Do you wish to buy more?";
                this.gameObject.SetActive(false);
            }
        }
        else
        {
            _ReadyShopZone.SetActive(true);
            this.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Returns tile state to the no-tile values, -1 and NONE_.
    /// </summary>
    public void ResetTileInfo()
    {
        _Level = -1;
        _MapID = -1;
        _TypeID = -1;
        _TileNum = -1;
        _BtnArea = UI_MAPZONE_TEST.BTN_AREA.NONE_;
    }

    /// <summary>
    /// Stores tile state without touching any labels.
    /// </summary>
    public void SetTileInfo(int level, int mapid, int typeid, int tilenum, UI_MAPZONE_TEST.BTN_AREA btnarea)
    {
        _Level = level;
        _MapID = mapid;
        _TypeID = typeid;
        _TileNum = tilenum;
        _BtnArea = btnarea;
    }

    /// <summary>
    /// Copies the current mission from Zombie.instance and writes the raw values to the info
    /// labels.
    /// </summary>
    public void SetTileInfo()
    {
        _Level = (int)Zombie.instance._CurMissionLevel;
        _MapID = Zombie.instance._CurMissionMapID;
        _TypeID = Zombie.instance._CurMissionTypeID;
        _TileNum = Zombie.instance._CurMissionTileNum;
        _BtnArea = Zombie.instance._CurMissionTileBtnArea;

        _MapID_txt.text = _MapID.ToString();
        _TypeID_txt.text = _TypeID.ToString();
        _Level_txt.text = _Level.ToString();
        _TileNum_txt.text = _TileNum.ToString();
        _BtnArea_txt.text = _BtnArea.ToString();
       
    }

    /// <summary>
    /// Logs an analytics event with the difficulty name. Then, if a tile is selected and its
    /// mission UID is known, it deletes that mission, sets _IsRescan and switches to the
    /// single-zone page, which brings up the loading screen.
    /// </summary>
    public void OnRescan()
    {
        string level = string.Empty;
        switch (Zombie.instance._CurMissionLevel)
        {
            case Zombie.MISSION_LEVEL.EASY_:
                level = "Easy"; break;
            case Zombie.MISSION_LEVEL.NORMAL_:
                level = "Normal"; break;
            case Zombie.MISSION_LEVEL.HARD_:
                level = "Hard"; break;
        }

        Zombie.instance.googleAnalytics.LogEvent("Gameplay", "Resacn", level, 1);
        Debug.Log("googleAnalytics - Gameplay_Resacn"+level);

        // With no selected tile there is nothing to rescan, though the analytics event has already
        // been sent.
        if (Zombie.instance._CurMissionTileNum == -1 || Zombie.instance._CurMissionTileBtnArea == UI_MAPZONE_TEST.BTN_AREA.NONE_)
            return;

        int del_uid = Zombie.instance.CurMissionObjectUID;
        if (del_uid == -1)
            Debug.Log("UID is Nothing...");
        else
        {
            UI_MAPZONE_TEST.instance.ResetButtonState();
            NordeRenProtocol.instance.SendDelMission(del_uid); // 미션삭제
            Zombie.instance._IsRescan = true;
            UIPageMGR.instance.ChangeSingleZonePage(); // 로딩화면나오게
            this.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Resets the map buttons and closes without any server call.
    /// </summary>
    public void OnCancel()
    {
        UI_MAPZONE_TEST.instance.ResetButtonState();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs _MapID, _TypeID and _Level from SetTileInfo first. Map themes 1 to 4 pick the location
    /// art and name; any other theme leaves the previous ones.
    /// </summary>
    public void InitMissionBriefInfo()
    {
        switch (CSVLoader<MissionMapTable>.instance.GetData()[_MapID].MapTheme)
        {
            case 1: 
                _AreaSprite.spriteName = "map1_1";
                _Location_txt.text = "NEVADA";
                break;
            case 2: 
                _AreaSprite.spriteName = "map2_1";
                _Location_txt.text = "GOLDEN BRIGE";
                break;
            case 3: 
                _AreaSprite.spriteName = "map3_1";
                _Location_txt.text = "LA";
                break;
            case 4: 
                _AreaSprite.spriteName = "map4_2";
                _Location_txt.text = "SAN DIEGO";
                break;
        }

        // Any other value leaves the previous difficulty text.
        switch (_Level)
        {
            case 0: // 0 Easy
                _Diffficulty_txt.text = "EASY";
                break;
            case 1: // 1 Normal
                _Diffficulty_txt.text = "NORMAL";
                break;
            case 2: // 2 Hard
                _Diffficulty_txt.text = "HARD";
                break;
        }

        // Mission and task text are GameTextTable entries keyed by the type's TypeText and
        // TypeDescText.
        _Mission_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<MissionTypeTable>.instance.GetData()[_TypeID].TypeText].desc;
        _Task_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<MissionTypeTable>.instance.GetData()[_TypeID].TypeDescText].desc;

        int index = CSVLoader<MissionTypeTable>.instance.GetData()[_TypeID].Reward;

        // For example, Money 500 and Exp 20 give "[500 GOLD][20 EXP]".
        _Reward_txt.text = string.Format("[{0} GOLD][{1} EXP]", CSVLoader<RandomMissionRewardTable>.instance.GetData()[index].Money.ToString(), CSVLoader<RandomMissionRewardTable>.instance.GetData()[index].Exp.ToString());


        // All icons are hidden first so none remain from a previous mission.
        for (int i = 0; i < _MissionTypeSprite.Length; i++)
        {
            _MissionTypeSprite[i].SetActive(false);
        }

        // 미션 한개에 대한 정보를 보여 줍는다.
        int reward = -1;
        string sprite_name01 = "01_assault";
        string sprite_name02 = "02_specialassault";
        string sprite_name03 = "03_recovery";
        string sprite_name04 = "04_survival";
        string sprite_name05 = "05_escape";

        string[] missiontype_sprite = new string[5];

        // The mission type comes from casting TypeText, the same value used as the mission text
        // key, to RANDOMMISSION_TYPE.
        int i_type = CSVLoader<MissionTypeTable>.instance.GetData()[_TypeID].TypeText;
        Zombie.RANDOMMISSION_TYPE eType = (Zombie.RANDOMMISSION_TYPE)i_type;
        // reward counts the icons to show; compound types show two, so WITHDRAW_ESCAPE shows
        // recovery and then escape.
        switch (eType)
        {
            case Zombie.RANDOMMISSION_TYPE.ESCAPE:
                reward = 1;
                missiontype_sprite[0] = sprite_name05;
                break;

            case Zombie.RANDOMMISSION_TYPE.WITHDRAW:

                reward = 1;
                missiontype_sprite[0] = sprite_name03;
                break;

            case Zombie.RANDOMMISSION_TYPE.ASSAULT_TIMER:
            case Zombie.RANDOMMISSION_TYPE.ASSAULT:

                reward = 1;
                missiontype_sprite[0] = sprite_name01;
                break;

            case Zombie.RANDOMMISSION_TYPE.SPECIALASSAULT:

                reward = 1;
                missiontype_sprite[0] = sprite_name02;
                break;

            case Zombie.RANDOMMISSION_TYPE.WITHDRAW_SURVIVAL:

                reward = 2;
                missiontype_sprite[0] = sprite_name03;
                missiontype_sprite[1] = sprite_name04;
                break;

            case Zombie.RANDOMMISSION_TYPE.WITHDRAW_SPECIALASSAULT:
            case Zombie.RANDOMMISSION_TYPE.WITHDRAW_SPECIALASSAULT_TIMER:

                reward = 2;
                missiontype_sprite[0] = sprite_name03;
                missiontype_sprite[1] = sprite_name02;
                break;

            case Zombie.RANDOMMISSION_TYPE.WITHDRAW_ESCAPE:

                reward = 2;
                missiontype_sprite[0] = sprite_name03;
                missiontype_sprite[1] = sprite_name05;
                break;

            // DEFENSE and any unmatched type leave reward at -1, so the loop below shows no icon.
            case Zombie.RANDOMMISSION_TYPE.DEFENSE:
                break;
            case Zombie.RANDOMMISSION_TYPE.SURVIVAL:

                reward = 2;
                missiontype_sprite[0] = sprite_name04;
                break;
        }

        // Each shown slot takes its sprite name from missiontype_sprite at the same index.
        for (int i = 0; i < reward; i++)
        {
            _MissionTypeSprite[i].SetActive(true);
            _MissionTypeSprite[i].GetComponent<UISprite>().spriteName = missiontype_sprite[i];
        }
    }
}
