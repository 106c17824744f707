/*
 * Drives the multiplayer room screen: it fills the point-shop item slots from user data and lays
 * out one slot per player from PhotonProtocol's room user info. It sets up a single button as
 * Start for the master client, or as Ready or Cancel for everyone else. Each frame, Update runs a
 * countdown for non-master clients who are not ready, shows digit sprites in its last ten seconds
 * and returns to the lobby when it runs out; it also fades a one-time warning. _IsReady,
 * _ReadyTime and _IsStartBtn are shared by the timer, the ready handlers and the room refresh, and
 * disabling the object flags a full reset for the next enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_MULTIZONE : MonoSingleton<UI_MULTIZONE>
{			
	public GameObject[] _playerList;	
	public UILabel[] _playerName;	
	public UILabel[] _playerLevel;
    public UISprite[] _playerChar;
    public UISprite[] _PlayerClass;    

    public GameObject startBtn;
    List<int> _missionList = new List<int>();
    int _currentMission = -1;
    
    private bool _IsReset = false;
    private bool _IsReady = false;
    
    public UI_LOBBY_ShopItem[] _ShopItems;
    public GameObject _WarningInfo;
    public UISprite _WarningBackground;
    public UILabel _WarningTxt;
    public float _WarningAlpha = 1.0f;
    public bool _IsWarning = true;
    
    private bool _IsStartBtn = true;
    /// <summary>
    /// Holds the delegate currently attached to startBtn's onClick, so each room refresh can remove
    /// it before adding a new one instead of stacking handlers.
    /// </summary>
    private EventDelegate _EventDelegate;

    public RenderTexture[] textureList;

    public UISprite[] _PlayerState;
    /// <summary>
    /// Seconds a non-master client has to get ready before being sent back to the lobby; every
    /// reset in this class puts it back to 20.
    /// </summary>
    private float _ReadyTime = 20.0f;
    public GameObject _ReadyCounter;
    public UISprite _ReadyCnt;

    public GameObject[] _OutButton;

    void OnEnable()
    {
        Debug.Log("UI_MULTIZONE -- OnEnable()");

        OnRecvUserDataInfo();

        // _IsReset is false on the very first enable and becomes true only in OnDisable, so the
        // room layout and ready state are rebuilt only when the screen is shown again.
        if (_IsReset)
		{
            _ReadyTime = 20.0f;
            _IsReady = false;
            OnRecvRoomInfo();
            _IsReset = false;
            _missionList.Clear();
		}  
    }

    void OnDisable()
    {
        Debug.Log("UI_MULTIZONE -- OnDisable()");
        _IsReset = true;
    }

    void OnRecvUserDataInfo()
    {
        OnActiveItem();
        SetItemInfo();
    }

    public void OnClickBuy(GameObject shopitem)
    {
        UI_LOBBY_ShopItem PointItem = shopitem.GetComponent<UI_LOBBY_ShopItem>();
        // Slots whose item ID is NONE never send a purchase request.
        if(PointItem.itemID != (int)DefineStorage.TYPE_POINTITEM.NONE)
        {
            MonoSingleton<NordeRenProtocol>.instance.SendPointShop(PointItem.itemID);
        }
    }

    void OnActiveItem()
    {        
        foreach (UI_LOBBY_ShopItem item in _ShopItems)
        {
            int itemid = item.itemID;
            int _price = 0;
            // An item missing from the user's point-shop table shows a price of 0; the stored
            // price is cast to int for display.
            if (MonoSingleton<UserDataMgr>.instance.pointShopItems.ContainsKey(itemid))
            {
                _price = (int)MonoSingleton<UserDataMgr>.instance.pointShopItems[itemid].price;
            }
            item._Price.text = _price.ToString();
        }
    }

    void SetItemInfo()
    {
        foreach (UI_LOBBY_ShopItem item in _ShopItems)
        {
            // Only the four known point-item types get a title and owned count; slots with any
            // other ID keep whatever text they already had.
            switch (item.itemID)
            {
                case (int)DefineStorage.TYPE_POINTITEM.AED:
                    item._Title.text = CSVLoader<GameTextTable>.instance.GetData()[60050].desc;
                    item._Own.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemAED_Cnt.ToString();
                    break;
                case (int)DefineStorage.TYPE_POINTITEM.BOMB:
                    item._Title.text = CSVLoader<GameTextTable>.instance.GetData()[60052].desc;
                    item._Own.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemBOMB_Cnt.ToString();
                    break;
                case (int)DefineStorage.TYPE_POINTITEM.MONEY:
                    item._Title.text = CSVLoader<GameTextTable>.instance.GetData()[60054].desc;
                    item._Own.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemMONEY_Cnt.ToString();
                    break;
                case (int)DefineStorage.TYPE_POINTITEM.EXP:
                    item._Title.text = CSVLoader<GameTextTable>.instance.GetData()[60056].desc;
                    item._Own.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.itemEXP_Cnt.ToString();
                    break;
            }
        }
    }

    public void SetMultiShopInfo()
    {       

    }

    void Update()
    {
        SetReadyTimer();
        SetWarnningInfo();
        
    }

    void SetWarnningInfo()
    {
        if (_IsWarning)
        {
            // Only non-master clients see the warning. Alpha drops by Time.deltaTime from 1.0, so
            // the fade lasts about one second.
            if (!PhotonNetwork.player.isMasterClient)
            {
                _WarningInfo.SetActive(true);
                _WarningAlpha -= Time.deltaTime;
                _WarningBackground.alpha = _WarningAlpha;
                _WarningTxt.alpha = _WarningAlpha;

                // When the fade ends, alpha is restored for the next showing and _IsWarning is
                // cleared, so the warning does not show again until something sets _IsWarning back
                // to true.
                if (_WarningAlpha <= 0.0f)
                {
                    _WarningInfo.SetActive(false);
                    _WarningAlpha = 1.0f;
                    _WarningBackground.alpha = _WarningAlpha;
                    _WarningTxt.alpha = _WarningAlpha;
                    _IsWarning = false;
                }
            }
            else
            {
                _WarningInfo.SetActive(false);
            }
        }
        else
        {
            _WarningInfo.SetActive(false);
        }       
    }

    void SetReadyTimer()
    {
        // The master client has no timer; this branch runs only for other clients.
        if (!PhotonNetwork.player.isMasterClient)
        {
            if (!_IsReady)
            {
                _ReadyTime -= Time.deltaTime;

                // The countdown display appears only in the last ten seconds. For example,
                // _ReadyTime 9.7 is truncated to 9 before the sprite is chosen.
                if(_ReadyTime <= 10.0f)
                {
                    _ReadyCounter.SetActive(true);
                    SetTimeSprite((int)_ReadyTime);   
                }
                else
                {
                    _ReadyCounter.SetActive(false);
                }

                // When time runs out, the client leaves any room, disconnects if still connected,
                // and always switches to the lobby page. The timer goes back to 20 first, so the
                // page change happens once per expiry.
                if (_ReadyTime <= 0.0f)
                {
                    _ReadyTime = 20.0f;
                    _ReadyCounter.SetActive(false);

                    if (PhotonNetwork.connected)
                    {
                        if (PhotonNetwork.room != null)
                            PhotonNetwork.LeaveRoom();

                        PhotonNetwork.Disconnect();
                    }
                    UIPageMGR.instance.ChangeLobbyPage();                    
                }
            }
            else
            {
                // A ready client keeps the timer parked at 20 with the counter hidden, so
                // cancelling restarts the full wait.
                _ReadyTime = 20.0f;
                _ReadyCounter.SetActive(false);

            }
        }
    }

    void SetTimeSprite(int second)
    {
        string spritename = string.Empty;

        // Each branch covers the half-open range from the next lower COUNTTIME value up to its own
        // value. A second outside every range hides the counter sprite and leaves its name
        // unchanged.
        if (second <= (int)DefineStorage.COUNTTIME.COUNT10 && second > (int)DefineStorage.COUNTTIME.COUNT9)
        {
            spritename = "countdown10";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT9 && second > (int)DefineStorage.COUNTTIME.COUNT8)
        {
            spritename = "countdown9";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT8 && second > (int)DefineStorage.COUNTTIME.COUNT7)
        {
            spritename = "countdown8";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT7 && second > (int)DefineStorage.COUNTTIME.COUNT6)
        {
            spritename = "countdown7";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT6 && second > (int)DefineStorage.COUNTTIME.COUNT5)
        {
            spritename = "countdown6";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT5 && second > (int)DefineStorage.COUNTTIME.COUNT4)
        {
            spritename = "countdown5";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT4 && second > (int)DefineStorage.COUNTTIME.COUNT3)
        {
            spritename = "countdown4";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT3 && second > (int)DefineStorage.COUNTTIME.COUNT2)
        {
            spritename = "countdown3";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT2 && second > (int)DefineStorage.COUNTTIME.COUNT1)
        {
            spritename = "countdown2";
        }
        else if (second <= (int)DefineStorage.COUNTTIME.COUNT1 && second > (int)DefineStorage.COUNTTIME.COUNT0)
        {
            spritename = "countdown1";
        }
        else
        {
            _ReadyCnt.gameObject.SetActive(false);
            return;
        }
        
        _ReadyCnt.spriteName = spritename;
    }

    public void StartMultiGame()
    {
        Debug.Log("Not Ready Multi Game Play!!!!");
    }

    void OnRecvRoomInfo()
    {
        // Every player slot and kick button is hidden first, so slots left over from players who
        // have gone stay off.
        foreach (GameObject obj in _playerList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in _OutButton)
        {
            obj.SetActive(false);
        }

        int i = 0;        
        bool readycheck = true;

        // A room with only one user can never enable the start action.
        if (PhotonProtocol.instance.roomUserInfo.Count == 1)
            readycheck = false;

        foreach (KeyValuePair<int, SurvivalPlayerInfo> pair in PhotonProtocol.instance.roomUserInfo)
        {
            // A player whose first character value is not positive ends the whole refresh at once,
            // skipping the remaining players, the button setup and the _IsStartBtn reset below.
            if (pair.Value._charInfo[0] <= 0)
                return;
            _playerList[i].SetActive(true);

            // The local player's name gets an NGUI colour tag so it stands out.
            if (MonoSingleton<UserDataMgr>.instance.userInfo.userNickname == pair.Value._player.name)
                _playerName[i].text = string.Format("[FCFF00]{0}", pair.Value._player.name);
            else
                _playerName[i].text = pair.Value._player.name;
             
            _playerLevel[i].text = string.Format("Lv.{0}", pair.Value._level.ToString());
            // The kick button stores this player's ID, which BanPlayer reads back.
            _OutButton[i].GetComponent<ButtonCommand>().command = pair.Value._player.ID;

            // The character value is offset by CHAR_MIN to index textureList, so values below
            // CHAR_MIN or past the list's end would index out of range.
            int charid = pair.Value._charInfo[0] - (int)DefineStorage.TYPE_CHAR.CHAR_MIN;
            Texture charTexture = textureList[charid];

            Transform trasnform = _playerList[i].transform.FindChild("Char_tex");
            trasnform.gameObject.GetComponent<UITexture>().mainTexture = charTexture;

            // Any non-master player who is not ready clears readycheck. The host always shows the
            // host sprite and has no kick button.
            if (!pair.Value._player.isMasterClient)
            {
                if (pair.Value._ready)
                    _PlayerState[i].spriteName = "user_ready";
                else
                {
                    readycheck = false;
                    _PlayerState[i].spriteName = "user_wait";
                }
                _OutButton[i].SetActive(true);
            }
            else
            {
                _OutButton[i].SetActive(false);                
                _PlayerState[i].spriteName = "user_host";
            }
            
            _PlayerState[i].MakePixelPerfect();
            i++;
        }
        

        if (PhotonNetwork.player.isMasterClient)
        {
            startBtn.SetActive(true);
            startBtn.GetComponent<UISprite>().spriteName = "start_btn_nor";
            startBtn.GetComponent<UIButton>().normalSprite = "start_btn_nor";
            startBtn.GetComponent<UIButton>().hoverSprite = "start_btn_nor";
            startBtn.GetComponent<UIButton>().pressedSprite = "start_btn_sel";
            startBtn.GetComponent<UISprite>().MakePixelPerfect();            
            // The previous handler is detached before a new one is attached, whichever branch
            // runs.
            EventDelegate.Remove(startBtn.GetComponent<UIButton>().onClick, _EventDelegate);

            // The start handler is wired only when every non-host player is ready and more than
            // one user is present. Otherwise the button gets a delegate with an empty method name.
            if (readycheck)
            {
                _EventDelegate = new EventDelegate(gameObject.GetComponent<UI_MULTIZONE>(), "OnClickGameStart");
                EventDelegate.Add(startBtn.GetComponent<UIButton>().onClick, _EventDelegate, true);
                startBtn.GetComponent<UISprite>().alpha = 7.0f;
            }
            else
            {
                _EventDelegate = new EventDelegate(gameObject.GetComponent<UI_MULTIZONE>(), string.Empty);
                EventDelegate.Add(startBtn.GetComponent<UIButton>().onClick, _EventDelegate, true);                
            }
        }
        else
        {
            startBtn.SetActive(true);
            startBtn.GetComponent<UISprite>().spriteName = "ready_btn_nor";
            startBtn.GetComponent<UIButton>().normalSprite = "ready_btn_nor";
            startBtn.GetComponent<UIButton>().hoverSprite = "ready_btn_nor";
            startBtn.GetComponent<UIButton>().pressedSprite = "ready_btn_sel";
            startBtn.GetComponent<UISprite>().MakePixelPerfect();
            EventDelegate.Remove(startBtn.GetComponent<UIButton>().onClick, _EventDelegate);

            // The button toggles from the local player's own ready flag in the room info: Cancel
            // if ready, otherwise Ready. A player missing from the dictionary gets Ready.
            if (PhotonProtocol.instance.roomUserInfo.ContainsKey(PhotonNetwork.player.ID) && PhotonProtocol.instance.roomUserInfo[PhotonNetwork.player.ID]._ready)
            {
                _EventDelegate = new EventDelegate(gameObject.GetComponent<UI_MULTIZONE>(), "ClickReadyCancel");
                EventDelegate.Add(startBtn.GetComponent<UIButton>().onClick, _EventDelegate, false);
            }
            else
            {
                _EventDelegate = new EventDelegate(gameObject.GetComponent<UI_MULTIZONE>(), "ClickReady");
                EventDelegate.Add(startBtn.GetComponent<UIButton>().onClick, _EventDelegate, false);
            }
        }

        // Non-master clients lose every kick button, including any shown in the loop above. The
        // host hides the ready counter because it has no timer.
        if (!PhotonNetwork.player.isMasterClient)
        {
            foreach (GameObject obj in _OutButton)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            _ReadyCounter.SetActive(false);
        }

        // Re-arms ClickReady, which locks itself after one use until the next room refresh.
        _IsStartBtn = true;
    }

    void ClickReadyCancel()
    {
        // Cancel is ignored while the countdown is visible, when not ready, or while the button is
        // locked.
        if (_ReadyCounter.activeSelf)
            return;

        if (!_IsReady)
            return;

        if (!_IsStartBtn)
            return;

        PhotonProtocol.instance.SendGameReady(false);
        _IsReady = false;
        // Cancelling restarts the full 20-second wait, and the counter is shown right away.
        _ReadyTime = 20.0f;

        _ReadyCounter.SetActive(true);

    }

    void ClickReady()
    {
        if (_IsReady)
            return;

        if (!_IsStartBtn)
            return;

        PhotonProtocol.instance.SendGameReady(true);
        _IsReady = true;
        // Being ready zeroes the timer and locks the button. SetReadyTimer then resets the timer
        // to 20 on its next tick because _IsReady is true.
        _ReadyTime = 0.0f;
        _ReadyCounter.SetActive(false);
        _IsStartBtn = false;
    }


    public void OnClickGameStart()
    {        
        Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!MULTIPLAY GAME START!!!!!!!!!!!!!!!!!!!!!!!!!!");        
        PhotonProtocol.instance.SendGameStart();
    }

    public void MultiStart()
    {
        PhotonProtocol.instance.SendMultiStart();
    }

    public void BanPlayer(GameObject obj)
    {
        // The player ID comes from the ButtonCommand that OnRecvRoomInfo filled on this kick
        // button.
        int uid = obj.GetComponent<ButtonCommand>().command;
        PhotonProtocol.instance.SendBanPlayer(uid);
    }

    void OnRecvBanPlayer(int uid)
    {
        // A ban message for another ID is ignored. The banned client leaves and disconnects the
        // same way as on timer expiry, then returns to the lobby.
        if (PhotonNetwork.player.ID == uid)
        {
            if (PhotonNetwork.connected)
            {
                if (PhotonNetwork.room != null)
                    PhotonNetwork.LeaveRoom();

                PhotonNetwork.Disconnect();
            }

            UIPageMGR.instance.ChangeLobbyPage();
        }
    }
}
