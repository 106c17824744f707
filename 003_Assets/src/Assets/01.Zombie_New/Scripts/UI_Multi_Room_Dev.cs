/*
 * Runs a multiplayer room screen. It fills player slots from PhotonProtocol.instance.roomUserInfo,
 * lets the master client cycle missions, start the game and kick players, and gives every other
 * client a ready toggle with a 30-second countdown that drops them to the main page when it runs
 * out. It also switches between player, friend rank, world rank and rank reward tabs, and shows
 * rank data read from UserDataMgr. The start button reaches OnClickGameStart, OnClickReady or
 * OnClickReadyCancel through a UIButtonMessage function name that OnRecvRoomInfo rewrites.
 * _ReadyTime, _IsReady, _currentMission and _missionList are shared by the refresh, countdown and
 * click paths.
 */
using Jalvalio;
using Jalvalio.Packet;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One room slot is one index in the parallel arrays below (playerList, playerName, playerLevel,
/// playerChar, playerClass, _PlayerHighLight, _PlayerState, _OUtButton), and OnRecvRoomInfo writes
/// them all with the same counter.
/// </summary>
public class UI_Multi_Room_Dev : MonoBehaviour
{

    /// <summary>
    /// 방안에있는 플레이어 바 오브젝트
    /// </summary>
    public GameObject[] playerList;
    /// <summary>
    /// 닉네임
    /// </summary>
    public UILabel[] playerName;
    /// <summary>
    /// 레벨
    /// </summary>
    public UILabel[] playerLevel;
    /// <summary>
    /// 캐릭터
    /// </summary>
    public UISprite[] playerChar;
    /// <summary>
    /// 직업
    /// </summary>
    public UISprite[] playerClass;
    /// <summary>
    /// 스타트 버튼
    /// </summary>
    public GameObject startBtn;
    /// <summary>
    /// 현재 미션
    /// </summary>
    int _currentMission;
    /// <summary>
    /// 넘겼을경우 리셋해주는 변수
    /// </summary>
    bool isReset = false;
    /// <summary>
    /// 터치 하이라이트
    /// </summary>
    public GameObject[] _PlayerHighLight;
    /// <summary>
    /// 맵 이름
    /// </summary>
    public UILabel _MapName;
    /// <summary>
    /// Player 준비상태
    /// </summary>
    public UILabel[] _PlayerState;
    /// <summary>
    /// OnRecvRoomInfo enables the UIButtonMessage on these arrows only for the master client, so
    /// only the host can change the mission.
    /// </summary>
    public GameObject _MissionBtn_Left;
    public GameObject _MissionBtn_Right;

    /// <summary>
    /// OnRecvTabInfo activates exactly one of these four roots at a time.
    /// </summary>
    public GameObject _PlayerTab;
    public GameObject _RankRewardTab;
    public GameObject _FriendRankTab;
    public GameObject _WorldRankTab;

    /// <summary>
    /// OnRecvChangeBtnImage swaps the UIImageButton sprites on these buttons so the current tab's
    /// button looks selected.
    /// </summary>
    public GameObject _PlayerBtn;
    public GameObject _RankRewardBtn;
    public GameObject _FriendRankBtn;
    public GameObject _WorldRankBtn;

    // 현제 탭 정보
    TAB_TYPE _CurentTab;
    /// <summary>
    /// PLAYER_ is 0, the default value of an enum field, so Start opens the player tab unless
    /// _CurentTab was set earlier.
    /// </summary>
    enum TAB_TYPE
    {
        PLAYER_ = 0,
        FRIEND_RANK_,
        WORLD_RANK_,
        RANK_REWARD_
    }

    // 시간 정보
    public GameObject _ReadyTimer;
    // 준비완료 시간 (초)
    float _ReadyTime = 30.0f;
    // 시간 스프라이트 결과 (10의 자리, 1의 자리)
    public UISprite _ReadyCnt_One;
    /// <summary>
    /// SetTimeSprite writes the tens digit here and the ones digit into _ReadyCnt_One.
    /// </summary>
    public UISprite _ReadyCnt_Ten;

    // 호스트가 해당 차수 플레이어 추방
    public GameObject[] _OUtButton;

    // 자신 준비상태
    bool _IsReady = false;

    /// <summary>
    /// The OnChangeMap handlers step _currentMission through this list and wrap it at both ends;
    /// OnEnable clears it on each refresh, and the handlers do nothing while it is empty.
    /// </summary>
    List<int> _missionList = new List<int>();

    #region 세계랭킹
    /// <summary>
    /// OnRecvRankInfo empties this grid and rebuilds it with one _GridItem instance per world rank
    /// entry.
    /// </summary>
    public UIGrid _WorldGrid;
    public GameObject _GridItem;
    #endregion

    #region 내랭킹
    /// <summary>
    /// OnRecvTabInfo shows this panel for the friend rank, world rank and rank reward tabs, and
    /// hides it for the player tab.
    /// </summary>
    public GameObject _MyRankTab;
    public UILabel _MyRank;
    public UILabel _MyScore;
    public UILabel _WinNum;
    public UILabel _BackRank;

    /// <summary>
    /// TextSet fills these labels with localized strings from GameTextTable.
    /// </summary>
    public UILabel _txt_backBtn;
    public UILabel _txt_rewardGet;
    public UILabel _txt_multi;
    public UILabel _txt_rankReward;
    public UILabel _txt_rankFriends;
    public UILabel _txt_rankWorld;
    public UILabel _txt_myRank;
    public UILabel _txt_myScore;
    public UILabel _txt_myWinCount;
    public UILabel _txt_rankReset;
    public UILabel _txt_rankResetTime;
    public UILabel _txt_p1State;
    public UILabel _txt_p1Kick;
    public UILabel _txt_p2State;
    public UILabel _txt_p2Kick;
    public UILabel _txt_p3State;
    public UILabel _txt_p3Kick;
    public UILabel _txt_p4State;
    public UILabel _txt_p4Kick;

    /// <summary>
    /// TextSet caches these three strings; they stay null until TextSet has run. OnRecvRoomInfo
    /// uses the host and ready text, and the rank methods append txt_RANK.
    /// </summary>
    string txt_HOST;
    string txt_READY;
    string txt_RANK;
    #endregion

    /// <summary>
    /// The refresh runs only when isReset is true, and only OnDisable sets it, so the first
    /// activation skips this block and Start only sets the tab. The four SendRankInfo calls request
    /// rank data with the arguments shown.
    /// </summary>
    void OnEnable()
    {
        if (isReset)
        {
            MonoSingleton<NordeRenProtocol>.instance.SendRankInfo(2, 3, 0, 1);
            MonoSingleton<NordeRenProtocol>.instance.SendRankInfo(2, 103, 0, 1);
            MonoSingleton<NordeRenProtocol>.instance.SendRankInfo(2, 0, 0, 20);
            MonoSingleton<NordeRenProtocol>.instance.SendRankInfo(2, 1, 0, 20);


            _ReadyTime = 30.0f;
            // The ContainsKey check short-circuits, so a player not yet in roomUserInfo counts as
            // not ready instead of causing a failed dictionary lookup.
            _IsReady = PhotonProtocol.instance.roomUserInfo.ContainsKey(PhotonNetwork.player.ID) && PhotonProtocol.instance.roomUserInfo[PhotonNetwork.player.ID]._ready;
            // This runs before TextSet below, so on this pass the host and ready labels use
            // whatever txt_HOST and txt_READY held before, which is null the first time.
            OnRecvRoomInfo();
            isReset = false;
            _missionList.Clear();
            // The label starts from the mission already stored in Zombie, not from _missionList,
            // which was just cleared.
            int mission = MonoSingleton<Zombie>.instance.GetMission();
            OnRecvMissionInfo(mission);

            TextSet();
        }

    }
    /// <summary>
    /// Marks the screen for a full refresh the next time OnEnable runs.
    /// </summary>
    void OnDisable()
    {
        isReset = true;
    }

    /// <summary>
    /// Shows the tab held in _CurentTab and hides the countdown, which Update turns back on for a
    /// client that is not ready.
    /// </summary>
    void Start()
    {
        OnRecvTabInfo(_CurentTab);
        // 처음에 카운트 감시시 제거
        _ReadyTimer.SetActive(false);
    }

    /// <summary>
    /// Only clients that are not the master client count down. While not ready, each frame
    /// subtracts deltaTime, and the cast truncates for display: 29.4 seconds shows "count_2" and
    /// "count_9". A value just below zero also truncates to 0, so the final frame shows 00. Once
    /// ready, the timer is held at 30 and hidden.
    /// </summary>
    void Update()
    {
        if (!PhotonNetwork.player.isMasterClient)
        {
            if (!_IsReady)
            {
                _ReadyTimer.SetActive(true);
                _ReadyTime -= Time.deltaTime;
                // 10,1의 자리 스프라이트 결정
                SetTimeSprite((int)_ReadyTime);
                // On timeout the client resets the timer, leaves the room and disconnects when
                // connected, then returns to the main page. OnRecvBanPlayer uses the same exit
                // path.
                if (_ReadyTime <= 0.0f)
                {
                    _ReadyTime = 30.0f;
                    _ReadyTimer.SetActive(false);
                    // 방에서 나가지고 멀티 메뉴로 돌아감
                    if (PhotonNetwork.connected)
                    {
                        // LeaveRoom is called only while inside a room, but Disconnect runs
                        // whenever the client is connected.
                        if (PhotonNetwork.room != null)
                        {
                            PhotonNetwork.LeaveRoom();
                        }
                        PhotonNetwork.Disconnect();
                    }
                    UIPageManager.instance.PageSelect(Page.P_MAIN);
                }

            }
            else
            {
                _ReadyTime = 30.0f;
                _ReadyTimer.SetActive(false);
            }
        }



    }

    /// <summary>
    /// Records the tab, then activates its root and hides the others. The switch covers all four
    /// enum values. It finishes by restyling the tab buttons so they match.
    /// </summary>
    void OnRecvTabInfo(TAB_TYPE type)
    {
        _CurentTab = type;
        switch (type)
        {
            //친구 랭크
        case TAB_TYPE.FRIEND_RANK_:
                _FriendRankTab.SetActive(true);
                _PlayerTab.SetActive(false);
                _RankRewardTab.SetActive(false);
                _WorldRankTab.SetActive(false);
                _MyRankTab.SetActive(true);
                break;
            // 플레이어
            case TAB_TYPE.PLAYER_:
                _FriendRankTab.SetActive(false);
                _PlayerTab.SetActive(true);
                _RankRewardTab.SetActive(false);
                _WorldRankTab.SetActive(false);
                _MyRankTab.SetActive(false);
                break;
            // 랭크 보상
            case TAB_TYPE.RANK_REWARD_:
                _FriendRankTab.SetActive(false);
                _PlayerTab.SetActive(false);
                _RankRewardTab.SetActive(true);
                _WorldRankTab.SetActive(false);
                _MyRankTab.SetActive(true);
                break;
            // 세계 랭킹
            case TAB_TYPE.WORLD_RANK_:
                _FriendRankTab.SetActive(false);
                _PlayerTab.SetActive(false);
                _RankRewardTab.SetActive(false);
                _WorldRankTab.SetActive(true);
                _MyRankTab.SetActive(true);
                break;


        }

        OnRecvChangeBtnImage(type);

    }


    /// <summary>
    /// The active tab's button gets the "on" sprite for both normal and hover. Every other button
    /// gets "sel" as normal and "nor" as hover.
    /// </summary>
    void OnRecvChangeBtnImage(TAB_TYPE type)
    {
        switch (type)
        {
            //친구 랭크
            case TAB_TYPE.FRIEND_RANK_:
                _FriendRankBtn.GetComponent<UIImageButton>().normalSprite =      "PVP_category_btn_on";
                _FriendRankBtn.GetComponent<UIImageButton>().hoverSprite =       "PVP_category_btn_on";

                _PlayerBtn.GetComponent<UIImageButton>().normalSprite =       "PVP_category_btn_sel";
                _PlayerBtn.GetComponent<UIImageButton>().hoverSprite =        "PVP_category_btn_nor";

                _RankRewardBtn.GetComponent<UIImageButton>().normalSprite =   "PVP_category_btn_sel";
                _RankRewardBtn.GetComponent<UIImageButton>().hoverSprite =    "PVP_category_btn_nor";

                _WorldRankBtn.GetComponent<UIImageButton>().normalSprite =    "PVP_category_btn_sel";
                _WorldRankBtn.GetComponent<UIImageButton>().hoverSprite =     "PVP_category_btn_nor";
                break;
            // 플레이어
            case TAB_TYPE.PLAYER_:
                _FriendRankBtn.GetComponent<UIImageButton>().normalSprite =     "PVP_category_btn_sel";
                _FriendRankBtn.GetComponent<UIImageButton>().hoverSprite =      "PVP_category_btn_nor";

                _PlayerBtn.GetComponent<UIImageButton>().normalSprite =         "PVP_category_btn_on";
                _PlayerBtn.GetComponent<UIImageButton>().hoverSprite =          "PVP_category_btn_on";

                _RankRewardBtn.GetComponent<UIImageButton>().normalSprite =     "PVP_category_btn_sel";
                _RankRewardBtn.GetComponent<UIImageButton>().hoverSprite =      "PVP_category_btn_nor";

                _WorldRankBtn.GetComponent<UIImageButton>().normalSprite =      "PVP_category_btn_sel";
                _WorldRankBtn.GetComponent<UIImageButton>().hoverSprite =       "PVP_category_btn_nor";
                break;
            // 랭크 보상
            case TAB_TYPE.RANK_REWARD_:
                _FriendRankBtn.GetComponent<UIImageButton>().normalSprite =     "PVP_category_btn_sel";
                _FriendRankBtn.GetComponent<UIImageButton>().hoverSprite =      "PVP_category_btn_nor";

                _PlayerBtn.GetComponent<UIImageButton>().normalSprite =         "PVP_category_btn_sel";
                _PlayerBtn.GetComponent<UIImageButton>().hoverSprite =          "PVP_category_btn_nor";

                _RankRewardBtn.GetComponent<UIImageButton>().normalSprite =     "PVP_category_btn_on";
                _RankRewardBtn.GetComponent<UIImageButton>().hoverSprite =      "PVP_category_btn_on";

                _WorldRankBtn.GetComponent<UIImageButton>().normalSprite =      "PVP_category_btn_sel";
                _WorldRankBtn.GetComponent<UIImageButton>().hoverSprite =       "PVP_category_btn_nor";
                break;
            // 세계 랭킹
            case TAB_TYPE.WORLD_RANK_:
                _FriendRankBtn.GetComponent<UIImageButton>().normalSprite =     "PVP_category_btn_sel";
                _FriendRankBtn.GetComponent<UIImageButton>().hoverSprite =      "PVP_category_btn_nor";

                _PlayerBtn.GetComponent<UIImageButton>().normalSprite =         "PVP_category_btn_sel";
                _PlayerBtn.GetComponent<UIImageButton>().hoverSprite =          "PVP_category_btn_nor";

                _RankRewardBtn.GetComponent<UIImageButton>().normalSprite =     "PVP_category_btn_sel";
                _RankRewardBtn.GetComponent<UIImageButton>().hoverSprite =      "PVP_category_btn_nor";

                _WorldRankBtn.GetComponent<UIImageButton>().normalSprite =      "PVP_category_btn_on";
                _WorldRankBtn.GetComponent<UIImageButton>().hoverSprite =       "PVP_category_btn_on";
                break;


        }

        // All four buttons share one pressed sprite, whichever tab is active.
        _FriendRankBtn.GetComponent<UIImageButton>().pressedSprite = "PVP_category_btn_nor";
        _PlayerBtn.GetComponent<UIImageButton>().pressedSprite = "PVP_category_btn_nor";
        _RankRewardBtn.GetComponent<UIImageButton>().pressedSprite = "PVP_category_btn_nor";
        _WorldRankBtn.GetComponent<UIImageButton>().pressedSprite = "PVP_category_btn_nor";
    }

    /// <summary>
    /// Steps back one mission and wraps from the first to the last: with 3 missions, index 0
    /// becomes -1 and then 2. If the new entry differs from Zombie's current mission, it is stored
    /// locally, shown, and sent to the room with SendChangeMission. If it matches, as with a
    /// one-entry list, nothing is sent.
    /// </summary>
    void OnChangeMapLeft()
    {
        if (_missionList.Count == 0)
            return;
        _currentMission--;
        if(_currentMission < 0)
        {
            _currentMission = _missionList.Count - 1;
        }

        if (_missionList[_currentMission] != MonoSingleton<Zombie>.instance.GetMission())
        {
            MonoSingleton<Zombie>.instance.SetMission(_missionList[_currentMission]);
            OnRecvMissionInfo(_missionList[_currentMission]);
            PhotonProtocol.instance.SendChangeMission(_missionList[_currentMission]);
        }
    }

    /// <summary>
    /// Steps forward and wraps past the end: with 3 missions, index 2 becomes 3 and then 0. It then
    /// follows the same compare, set, show and send path as OnChangeMapLeft.
    /// </summary>
    void OnChangeMapRight()
    {
        if (_missionList.Count == 0)
            return;
        _currentMission++;
        if (_missionList.Count <= _currentMission)
            _currentMission = 0;

        if (_missionList[_currentMission] != MonoSingleton<Zombie>.instance.GetMission())
        {
            MonoSingleton<Zombie>.instance.SetMission(_missionList[_currentMission]);
            OnRecvMissionInfo(_missionList[_currentMission]);
            PhotonProtocol.instance.SendChangeMission(_missionList[_currentMission]);
        }
    }

    /// <summary>
    /// Behaves the same as OnChangeMapRight, moving forward one mission with wrap-around.
    /// </summary>
    void OnChangeMap()
    {
        if (_missionList.Count == 0)
            return;
        _currentMission++;
        if (_missionList.Count <= _currentMission)
            _currentMission = 0;
        if (_missionList[_currentMission] != MonoSingleton<Zombie>.instance.GetMission())
        {
            MonoSingleton<Zombie>.instance.SetMission(_missionList[_currentMission]);
            OnRecvMissionInfo(_missionList[_currentMission]);
            PhotonProtocol.instance.SendChangeMission(_missionList[_currentMission]);
        }
    }

    /// <summary>
    /// Looks up the mission's mapID in MissionTable and then that map's mapType in MapTable. Types
    /// 1, 2 and 3 get their own fixed names, and any other type shows "Golden Gate".
    /// </summary>
    void OnRecvMissionInfo(int mission)
    {
        int map = CSVLoader<MissionTable>.instance.GetData()[mission].mapID;

        if (CSVLoader<MapTable>.instance.GetData()[map].mapType == 1)
        {
            _MapName.text = "Nevada Lab";
        }
        else if (CSVLoader<MapTable>.instance.GetData()[map].mapType == 2)
        {
            _MapName.text = "San Diego";
        }
        else if (CSVLoader<MapTable>.instance.GetData()[map].mapType == 3)
        {
            _MapName.text = "L.A";
        }
        else
        {
            _MapName.text = "Golden Gate";
        }
    }

    /// <summary>
    /// Rebuilds the slot display. It hides every slot, kick button and highlight, then fills one
    /// slot per roomUserInfo entry in the dictionary's enumeration order. Along the way it works
    /// out whether the host may start. For example, a host plus two ready players enables the start
    /// button, and one player not ready disables it.
    /// </summary>
    void OnRecvRoomInfo()
    {
        foreach (GameObject e in playerList)
        {
            e.SetActive(false);
        }
        foreach (var i in _OUtButton)
        {
            i.SetActive(false);
        }
        foreach (var e in _PlayerHighLight)
        {
            e.SetActive(false);
        }

        int count = 0;

        bool canGameStart = true;

        // A host alone in the room cannot start a game.
        if (PhotonProtocol.instance.roomUserInfo.Count == 1)
            canGameStart = false;

        foreach (KeyValuePair<int, SurvivalPlayerInfo> e in PhotonProtocol.instance.roomUserInfo)
        {
            playerList[count].SetActive(true);

            // The local player's row is found by comparing the stored nickname with the Photon
            // player name. It gets the highlight and an NGUI color tag in front of the name.
            if (MonoSingleton<UserDataMgr>.instance.userInfo.userNickname == e.Value._player.name)
            {
                _PlayerHighLight[count].SetActive(true);
                playerName[count].text = string.Format("[FCFF00]{0}", e.Value._player.name);
            }
            else
            {
                _PlayerHighLight[count].SetActive(false);
                playerName[count].text = e.Value._player.name;
            }

            playerLevel[count].text = string.Format("Lv.{0}", e.Value._level.ToString());
            // Stores the row's Photon player ID on its kick button so BanPlayer can read it back.
            _OUtButton[count].GetComponent<ButtonCommand>().command = e.Value._player.ID;
            // A first _charInfo entry above zero picks the "skill_" sprite and the job sprite for
            // that value. Otherwise both sprites are hidden.
            if (e.Value._charInfo[0] > 0)
            {
                playerChar[count].gameObject.SetActive(true);
                playerChar[count].spriteName = string.Format("skill_{0}", e.Value._charInfo[0].ToString());
                playerClass[count].gameObject.SetActive(true);
                playerClass[count].spriteName = MonoSingleton<Zombie>.instance.GetJobSpriteName(e.Value._charInfo[0]);
            }
            else
            {
                playerChar[count].gameObject.SetActive(false);
                playerClass[count].gameObject.SetActive(false);
            }

            // Rows for other players show the ready text or nothing, plus a kick button, and any
            // unready row blocks the start. The master's row shows the host text and no kick
            // button.
            if (!e.Value._player.isMasterClient)
            {
                if (e.Value._ready)
                {
                    _PlayerState[count].text = txt_READY;
                }
                else
                {
                    canGameStart = false;
                    _PlayerState[count].text = string.Empty;
                }
                _OUtButton[count].SetActive(true);
            }
            else
            {
                _OUtButton[count].SetActive(false);

                _PlayerState[count].text = txt_HOST;
            }
            count++;
        }
        // 버튼 처리
        if (PhotonNetwork.player.isMasterClient)
        {
            // The host gets start sprites. When the start is blocked, the function name is cleared
            // and the child sprite is dimmed to 0.7 alpha instead of hiding the button.
            startBtn.SetActive(true);
            startBtn.GetComponent<UIImageButton>().normalSprite = "PVP_start_btn_nor";
            startBtn.GetComponent<UIImageButton>().pressedSprite = "PVP_start_btn_sel";
            startBtn.GetComponent<UIImageButton>().hoverSprite = "PVP_start_btn_sel";
            if (canGameStart)
            {
                startBtn.GetComponent<UIButtonMessage>().functionName = "OnClickGameStart";
                startBtn.transform.GetChild(0).GetComponent<UISprite>().alpha = 1.0f;
            }
            else
            {
                startBtn.GetComponent<UIButtonMessage>().functionName = string.Empty;
                startBtn.transform.GetChild(0).GetComponent<UISprite>().alpha = 0.7f;
            }

            _MissionBtn_Left.GetComponent<UIButtonMessage>().enabled = true;
            _MissionBtn_Right.GetComponent<UIButtonMessage>().enabled = true;
        }
        else
        {
            // Other clients get ready sprites. The click target toggles between OnClickReady and
            // OnClickReadyCancel based on their own entry in roomUserInfo, and defaults to
            // OnClickReady when that entry is missing.
            startBtn.SetActive(true);
            startBtn.GetComponent<UIImageButton>().normalSprite = "PVP_ready_btn_nor";
            startBtn.GetComponent<UIImageButton>().pressedSprite = "PVP_ready_btn_sel";
            startBtn.GetComponent<UIImageButton>().hoverSprite = "PVP_ready_btn_sel";
            if (PhotonProtocol.instance.roomUserInfo.ContainsKey(PhotonNetwork.player.ID))
            {
                if (PhotonProtocol.instance.roomUserInfo[PhotonNetwork.player.ID]._ready)
                {
                    startBtn.GetComponent<UIButtonMessage>().functionName = "OnClickReadyCancel";
                }
                else
                {
                    startBtn.GetComponent<UIButtonMessage>().functionName = "OnClickReady";
                }
            }
            else
            {
                startBtn.GetComponent<UIButtonMessage>().functionName = "OnClickReady";
            }

            _MissionBtn_Left.GetComponent<UIButtonMessage>().enabled = false;
            _MissionBtn_Right.GetComponent<UIButtonMessage>().enabled = false;
        }

        // Non-master clients hide every kick button that the loop turned on. The master has its
        // countdown reset and hidden, since Update never counts down for the master.
        if(!PhotonNetwork.player.isMasterClient)
        {
            foreach (var i in _OUtButton)
            {
                i.SetActive(false);
            }
        }
        else
        {
            _ReadyTime = 30.0f;
            _ReadyTimer.SetActive(false);
        }
    }


    /// <summary>
    /// Sends not-ready, sets _IsReady at once, and restarts the visible countdown at 30 seconds,
    /// which Update then runs down. The button's click target changes only when OnRecvRoomInfo runs
    /// again.
    /// </summary>
    void OnClickReadyCancel()
    {

        PhotonProtocol.instance.SendGameReady(false);
        _IsReady = false;
        _ReadyTime = 30.0f;
        _ReadyTimer.SetActive(true);
    }

    /// <summary>
    /// Sends ready and sets _IsReady at once, so Update takes the ready branch and holds the timer
    /// at 30 from the next frame on.
    /// </summary>
    void OnClickReady()
    {

        PhotonProtocol.instance.SendGameReady(true);
        _IsReady = true;
        _ReadyTime = 0.0f;
        _ReadyTimer.SetActive(false);
    }

    /// <summary>
    /// Only sends the start request; the button is wired here only while OnRecvRoomInfo found every
    /// other player ready.
    /// </summary>
    void OnClickGameStart()
    {

        PhotonProtocol.instance.SendGameStart();
    }

    /// <summary>
    /// The four tab handlers each call OnRecvTabInfo with their own tab.
    /// </summary>
    void OnChangeTab_FriendRank()
    {
        OnRecvTabInfo(TAB_TYPE.FRIEND_RANK_);
    }
    void OnChangeTab_Player()
    {
        OnRecvTabInfo(TAB_TYPE.PLAYER_);
    }
    void OnChangeTab_RankReward()
    {
        OnRecvTabInfo(TAB_TYPE.RANK_REWARD_);
    }
    void OnChangeTab_WorldRank()
    {
        OnRecvTabInfo(TAB_TYPE.WORLD_RANK_);
    }

    /// <summary>
    /// Splits seconds into two digits, for example 30 becomes 3 and 0. Values of 100 or more give a
    /// tens value above 9, which GetNumberSprite turns into an empty name; the countdown never
    /// starts above 30.
    /// </summary>
    void SetTimeSprite(int second)
    {
        // 10의 자리
        int ten = second / 10;
        int one = second % 10;

        _ReadyCnt_Ten.spriteName = GetNumberSprite(ten);
        _ReadyCnt_One.spriteName = GetNumberSprite(one);
    }

    /// <summary>
    /// Maps 0 through 9 to "count_N". Any other value, including a negative one, returns an empty
    /// string.
    /// </summary>
    string GetNumberSprite(int num)
    {
        string sNameResult = string.Empty;

        switch (num)
        {
            case 0: sNameResult = "count_0"; break;
            case 1: sNameResult = "count_1"; break;
            case 2: sNameResult = "count_2"; break;
            case 3: sNameResult = "count_3"; break;
            case 4: sNameResult = "count_4"; break;
            case 5: sNameResult = "count_5"; break;
            case 6: sNameResult = "count_6"; break;
            case 7: sNameResult = "count_7"; break;
            case 8: sNameResult = "count_8"; break;
            case 9: sNameResult = "count_9"; break;
            default: break;
        }

        return sNameResult;
    }

    /// <summary>
    /// Shows 00 on both digit sprites.
    /// </summary>
    void SetTimeZero()
    {
        _ReadyCnt_One.GetComponent<UISprite>().spriteName = "count_0";
        _ReadyCnt_Ten.GetComponent<UISprite>().spriteName = "count_0";
    }


    /// <summary>
    /// obj is a kick button; its ButtonCommand.command holds the player ID that OnRecvRoomInfo
    /// wrote, and that ID is sent to the room.
    /// </summary>
    void BanPlayer(GameObject obj)
    {
        PhotonProtocol.instance.SendBanPlayer(obj.GetComponent<ButtonCommand>().command);
    }

    /// <summary>
    /// Every client receives the ban, but only the client whose Photon ID matches uid leaves the
    /// room, disconnects and goes to the main page.
    /// </summary>
    void OnRecvBanPlayer(int uid)
    {
        if (PhotonNetwork.player.ID == uid)
        {
            // 방에서 나가지고 멀티 메뉴로 돌아감
            if (PhotonNetwork.connected)
            {
                if (PhotonNetwork.room != null)
                {
                    PhotonNetwork.LeaveRoom();
                }
                PhotonNetwork.Disconnect();
            }
            UIPageManager.instance.PageSelect(Page.P_MAIN);
        }
    }

    /// <summary>
    /// DestroyImmediate lowers childCount right away, and the while loop depends on that to end;
    /// Destroy leaves the child in place until later in the frame. Each new row gets the total rank
    /// count and its rank entry, then the grid is laid out again.
    /// </summary>
    void OnRecvRankInfo()
    {
        while (_WorldGrid.transform.childCount > 0)
        {
            DestroyImmediate(_WorldGrid.transform.GetChild(0).gameObject);
        }
        foreach (RankInfoPacket.Rank n in MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpWorldRank)
        {
            GameObject obj = NGUITools.AddChild(_WorldGrid.gameObject, _GridItem);
            obj.GetComponent<UIRankItem>().totalRank = MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpTotalRank;
            obj.GetComponent<UIRankItem>().rankData = n;
        }

        _WorldGrid.Reposition();
    }

    /// <summary>
    /// The score is shown behind a green color tag. A rank above 100 is shown as rank over total
    /// with two decimals, so 250 of 1000 shows 0.25, and a total of 0 shows 0.00. Ranks 1 to 100
    /// show the number followed by txt_RANK, and zero or below shows the raw number.
    /// </summary>
    void OnRecvMyRankInfo()
    {
        _MyScore.text = string.Format("[0bef00]{0}", MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpScore.ToString());
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRank > 100)
        {
            float value = 0.0f;
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpTotalRank > 0)
            {
                // The float cast on the divisor makes this a fractional division instead of
                // integer division, which would give 0 for any rank below the total.
                value = (float)(MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRank / (float)MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpTotalRank);
            }

            _MyRank.text = string.Format("[0bef00]{0:F2}", value);
        }
        else if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRank > 0)
        {
            _MyRank.text = string.Format("[0bef00]{0}{1}", MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRank.ToString(), txt_RANK);
        }
        else
        {
            _MyRank.text = string.Format("[0bef00]{0}", MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRank.ToString());
        }
    }
    /// <summary>
    /// Applies the same three rank cases as OnRecvMyRankInfo to the previous-period fields and
    /// writes the result to _BackRank.
    /// </summary>
    void OnRecvBackMyRankInfo()
    {
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRankBack > 100)
        {
            float value = 0.0f;
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpTotalRankBack > 0)
            {
                value = (float)(MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRankBack / (float)MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpTotalRankBack);
            }

            _BackRank.text = string.Format("{0:F2}" , value);
        }
        else if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRankBack > 0)
        {
            _BackRank.text = string.Format("[0bef00]{0}{1}", MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRankBack.ToString(), txt_RANK);
        }
        else
        {
            _BackRank.text = "[0bef00]" + MonoSingleton<UserDataMgr>.instance.userGameInfo.pvpRankBack.ToString();
        }
    }

    /// <summary>
    /// Loads localized strings from GameTextTable by numeric ID. Three are cached for later
    /// formatting and the rest go straight into labels. The first slot's state label uses the same
    /// ID as txt_HOST, the other three use the same ID as txt_READY, and all four kick labels share
    /// one ID.
    /// </summary>
    void TextSet()
    {
        txt_HOST = CSVLoader<GameTextTable>.instance.GetData()[60115].desc;
        txt_READY = CSVLoader<GameTextTable>.instance.GetData()[60116].desc;
        txt_RANK = CSVLoader<GameTextTable>.instance.GetData()[60109].desc;

        _txt_backBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60060].desc;
        _txt_rewardGet.text = CSVLoader<GameTextTable>.instance.GetData()[60110].desc;
        _txt_multi.text = CSVLoader<GameTextTable>.instance.GetData()[60111].desc;
        _txt_rankReward.text = CSVLoader<GameTextTable>.instance.GetData()[60112].desc;
        _txt_rankFriends.text = CSVLoader<GameTextTable>.instance.GetData()[60113].desc;
        _txt_rankWorld.text = CSVLoader<GameTextTable>.instance.GetData()[60114].desc;
        _txt_myRank.text = CSVLoader<GameTextTable>.instance.GetData()[60103].desc;
        _txt_myScore.text = CSVLoader<GameTextTable>.instance.GetData()[60125].desc;
        _txt_myWinCount.text = CSVLoader<GameTextTable>.instance.GetData()[60126].desc;
        _txt_rankReset.text = CSVLoader<GameTextTable>.instance.GetData()[60106].desc;
        _txt_rankResetTime.text = CSVLoader<GameTextTable>.instance.GetData()[60127].desc;
        _txt_p1State.text = CSVLoader<GameTextTable>.instance.GetData()[60115].desc;
        _txt_p1Kick.text = CSVLoader<GameTextTable>.instance.GetData()[60128].desc;
        _txt_p2State.text = CSVLoader<GameTextTable>.instance.GetData()[60116].desc;
        _txt_p2Kick.text = CSVLoader<GameTextTable>.instance.GetData()[60128].desc;
        _txt_p3State.text = CSVLoader<GameTextTable>.instance.GetData()[60116].desc;
        _txt_p3Kick.text = CSVLoader<GameTextTable>.instance.GetData()[60128].desc;
        _txt_p4State.text = CSVLoader<GameTextTable>.instance.GetData()[60116].desc;
        _txt_p4Kick.text = CSVLoader<GameTextTable>.instance.GetData()[60128].desc;





    }

}
