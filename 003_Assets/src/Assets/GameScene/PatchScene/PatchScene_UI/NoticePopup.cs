/*
 * Shows one persistent popup whose message text and button layout depend on which string property
 * a caller assigns. Each setter writes the label and shows the popup for non-empty text or hides
 * it for empty text. It then lays out the buttons through SetBtn and attaches one-shot NGUI click
 * delegates that name a handler method on this component. Handlers do their work, such as opening
 * a shop page, sending a purchase, starting a download or patch, or quitting, and then close the
 * popup by assigning an empty string to Notice. Purchase confirmations read PointShopID when their
 * setter runs, so it must be set first, and the handlers reset it to E_ITEM_NONE.
 */
using UnityEngine;

public class NoticePopup : MonoBehaviour
{
        public UILabel _Text;
        public GameObject _Btn_OK_Middle;
        public GameObject _Btn_OK_Right;
        public GameObject _Btn_Cancel;
        public GameObject _Btn_Confirm;
        public GameObject _Btn_Buy;
        /// <summary>
        /// Receiver object and method name for FunctionSerchMission's SendMessage call; both are
        /// public, so a caller has to set them before that handler runs.
        /// </summary>
        public GameObject _target;
        public string _functionName;
        /// <summary>
        /// Shop item id carried into the purchase confirmations: the confirm setters copy its int
        /// value into the click delegate, and the handlers that finish or cancel a purchase set it
        /// back to E_ITEM_NONE.
        /// </summary>
        private E_NORDEREN_POINTSHOP_ID _PointShopID;

        /// <summary>
        /// Layouts chosen by SetBtn, one per popup kind; several kinds share the same set of
        /// visible buttons.
        /// </summary>
        private enum POPUPTYPE
        {
                LACK_BUCKS = 0,
                LACK_HEART = 1,
                LACK_GOLD = 2,
                BUY_CONFIRM = 3,
                BUY_CONFIRM_RESETSTAT = 4,
                NOTICE = 5,
                NOTICE_BTN = 6,
                NOTICE_BTN_EXIT = 7,
                NOTICE_BTN_FUNCTION = 8,
                NOTICE_BTN_PATCH = 9,
                SERCH_MISSION_CONFIRM = 10,
                OBB_DOWNLOAD = 11,
        }

        public E_NORDEREN_POINTSHOP_ID PointShopID
        {
                get { return _PointShopID; }
                set { _PointShopID = value; }
        }

        private static NoticePopup m_Instance = null;
        /// <summary>
        /// Returns the cached popup, or else one found in the scene, or else a copy of the
        /// Resources prefab placed at the origin. FindObjectOfType only returns active objects, and
        /// the popup deactivates itself whenever its text is empty, so the cached m_Instance keeps
        /// a hidden popup reachable instead of causing a second copy to be loaded.
        /// </summary>
        public static NoticePopup instance
        {
                get
                {
                        if (m_Instance == null)
                        {
                                m_Instance = FindObjectOfType(typeof(NoticePopup)) as NoticePopup;

                                if (m_Instance == null)
                                {
                                        // The prefab must exist at this path under a Resources
                                        // folder; otherwise Load returns null and the Instantiate
                                        // call fails.
                                        GameObject obj = Resources.Load("Prefab/ui/NoticePopup") as GameObject;
                                        GameObject objClone = Object.Instantiate(obj) as GameObject;
                                        objClone.transform.position = Vector3.zero;
                                        objClone.transform.rotation = Quaternion.identity;
                                        // Awake may already have set m_Instance to this same
                                        // component while Instantiate ran; this assignment returns
                                        // it either way.
                                        m_Instance = objClone.GetComponent<NoticePopup>();
                                }
                        }
                        return m_Instance;
                }
        }

        /// <summary>
        /// Registers the first instance to wake as the singleton without replacing one already set,
        /// and marks the object to survive scene loads so the same popup stays usable everywhere.
        /// </summary>
        void Awake()
        {
                if (m_Instance == null)
                {
                        m_Instance = this;
                }
                DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Sets all five buttons for the requested layout. Buy-style popups (OBB and the three LACK
        /// kinds) show Cancel and Buy. Confirm-style popups (purchase, stat reset, function, patch)
        /// show OK_Right and Cancel. Single-acknowledge popups show only OK_Middle, and plain
        /// NOTICE hides all of them. _Btn_Confirm is set inactive in every case. Writing all five
        /// states in each case keeps a button from a previous popup from staying visible.
        /// </summary>
        void SetBtn(POPUPTYPE type)
        {
                switch (type)
                {
                        case POPUPTYPE.OBB_DOWNLOAD:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(false);
                                _Btn_Cancel.SetActive(true);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(true);
                                break;
                        case POPUPTYPE.LACK_BUCKS:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(false);
                                _Btn_Cancel.SetActive(true);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(true);
                                break;
                        case POPUPTYPE.LACK_GOLD:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(false);
                                _Btn_Cancel.SetActive(true);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(true);
                                break;
                        case POPUPTYPE.LACK_HEART:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(false);
                                _Btn_Cancel.SetActive(true);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(true);
                                break;
                        case POPUPTYPE.BUY_CONFIRM:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(true);
                                _Btn_Cancel.SetActive(true);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(false);
                                break;
                        case POPUPTYPE.BUY_CONFIRM_RESETSTAT:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(true);
                                _Btn_Cancel.SetActive(true);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(false);
                                break;
                        case POPUPTYPE.NOTICE:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(false);
                                _Btn_Cancel.SetActive(false);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(false);
                                break;
                        case POPUPTYPE.NOTICE_BTN:
                                _Btn_OK_Middle.SetActive(true);
                                _Btn_OK_Right.SetActive(false);
                                _Btn_Cancel.SetActive(false);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(false);
                                break;
                        case POPUPTYPE.NOTICE_BTN_EXIT:
                                _Btn_OK_Middle.SetActive(true);
                                _Btn_OK_Right.SetActive(false);
                                _Btn_Cancel.SetActive(false);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(false);
                                break;
												case POPUPTYPE.NOTICE_BTN_FUNCTION:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(true);
                                _Btn_Cancel.SetActive(true);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(false);
                                break;					
                        case POPUPTYPE.NOTICE_BTN_PATCH:
                                _Btn_OK_Middle.SetActive(false);
                                _Btn_OK_Right.SetActive(true);
                                _Btn_Cancel.SetActive(true);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(false);
                                break;								
                        case POPUPTYPE.SERCH_MISSION_CONFIRM:
                                _Btn_OK_Middle.SetActive(true);
                                _Btn_OK_Right.SetActive(false);
                                _Btn_Cancel.SetActive(false);
                                _Btn_Confirm.SetActive(false);
                                _Btn_Buy.SetActive(false);
                                break;
                }
        }

        /// <summary>
        /// Opens the not-enough-bucks popup: Buy runs Lack_Bucks_Buy and Cancel runs Common_Cancel.
        /// The third Add argument makes each delegate one-shot, so it is removed after it fires
        /// once. The delegate on the button not pressed stays in its list, which is why
        /// Common_Cancel clears Buy and OK_Right. The layout and delegates are applied even when
        /// the value is empty.
        /// </summary>
        public string Lack_Bucks_MSG
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        // An empty string is the close signal: it deactivates the whole popup
                        // object, and any other text activates it.
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.LACK_BUCKS);
                        // The handler is named by a string, so renaming Lack_Bucks_Buy breaks this
                        // binding without any compile error.
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Lack_Bucks_Buy");
                        EventDelegate.Add(_Btn_Buy.GetComponent<UIButton>().onClick, ed, true);
                        EventDelegate ed2 = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_Cancel");
                        EventDelegate.Add(_Btn_Cancel.GetComponent<UIButton>().onClick, ed2, true);
                }
        }

        /// <summary>
        /// Switches to the bucks shop page, then closes the popup through Notice, which also
        /// applies the all-hidden button layout.
        /// </summary>
        public void Lack_Bucks_Buy()
        {
                Debug.Log("----------Lack_Bucks_Buy----------");
                UIPageMGR.instance.ChangeShopBucksPage();
                Notice = string.Empty;
        }

        /// <summary>
        /// Reuses the Cancel/Buy layout for a download prompt, with Buy bound to Download_Start
        /// instead of a shop handler.
        /// </summary>
        public string OBB_Download
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.OBB_DOWNLOAD);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Download_Start");
                        EventDelegate.Add(_Btn_Buy.GetComponent<UIButton>().onClick, ed, true);
                        EventDelegate ed2 = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_Cancel");
                        EventDelegate.Add(_Btn_Cancel.GetComponent<UIButton>().onClick, ed2, true);
                }
        }

        /// <summary>
        /// Needs a scene object named GoogleOBBDownloader. When none is found it only logs a
        /// message, and in both branches the popup is closed afterwards.
        /// </summary>
        public void Download_Start()
        {
                Debug.Log("----------Download_Start----------");
                GameObject obj = GameObject.Find("GoogleOBBDownloader");

                if (obj == null)
                {
                        Debug.Log("Not Find Object");
                }
                else
                {
                        GooglePlayDownloader.FetchOBB();

                        // StartCoroutine with a string only starts a method on DownloadObbExample
                        // named exactly OBBDownLoad, and the coroutine runs on that component
                        // rather than on this popup.
                        obj.GetComponent<DownloadObbExample>().StartCoroutine("OBBDownLoad");
                }

                Notice = string.Empty;
        }

        /// <summary>
        /// Same flow as Lack_Bucks_MSG, with Buy bound to Lack_Gold_Buy.
        /// </summary>
        public string Lack_Gold_MSG
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.LACK_GOLD);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Lack_Gold_Buy");
                        EventDelegate.Add(_Btn_Buy.GetComponent<UIButton>().onClick, ed, true);
                        EventDelegate ed2 = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_Cancel");
                        EventDelegate.Add(_Btn_Cancel.GetComponent<UIButton>().onClick, ed2, true);
                }
        }

        /// <summary>
        /// Opens the gold shop page and closes the popup.
        /// </summary>
        public void Lack_Gold_Buy()
        {
                Debug.Log("----------Lack_Gold_Buy----------");
                UIPageMGR.instance.ChangeShopGoldPage();
                Notice = string.Empty;
        }

        /// <summary>
        /// Same flow as Lack_Bucks_MSG, with Buy bound to Lack_Heart_Buy.
        /// </summary>
        public string Lack_Heart_MSG
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.LACK_HEART);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Lack_Heart_Buy");
                        EventDelegate.Add(_Btn_Buy.GetComponent<UIButton>().onClick, ed, true);
                        EventDelegate ed2 = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_Cancel");
                        EventDelegate.Add(_Btn_Cancel.GetComponent<UIButton>().onClick, ed2, true);
                }
        }

        /// <summary>
        /// Opens the heart shop page and closes the popup.
        /// </summary>
        public void Lack_Heart_Buy()
        {
                Debug.Log("----------Lack_Heart_Buy----------");
                UIPageMGR.instance.ChangeShopHeartPage();
                Notice = string.Empty;
        }

        /// <summary>
        /// Purchase confirmation: OK_Right runs Buy_Confirm_OK with the shop id captured now, and
        /// Cancel runs Common_Cancel. The id is copied into the delegate at this moment, so
        /// PointShopID must be assigned before this property, and changing it later does not affect
        /// the pending click.
        /// </summary>
        public string Buy_Confirm_MSG
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.BUY_CONFIRM);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Buy_Confirm_OK");
                        // An EventDelegate built from a method name picks up that method's
                        // parameter list, so parameters has one slot for the int argument; the
                        // enum is stored as int to match expectedType.
                        EventDelegate.Parameter parameter = new EventDelegate.Parameter();
                        parameter.value = ((int)_PointShopID);
                        parameter.expectedType = typeof(int);
                        ed.parameters[0] = parameter;
                        EventDelegate.Add(_Btn_OK_Right.GetComponent<UIButton>().onClick, ed, true);
                        EventDelegate ed2 = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_Cancel");
                        EventDelegate.Add(_Btn_Cancel.GetComponent<UIButton>().onClick, ed2, true);
                }
        }
        /// <summary>
        /// Sends the purchase for the given id to the server, then logs an analytics event chosen
        /// by item. For example, id E_ITEM_CANFOOD_50 sends that id, logs Money/Bucks/Spend with
        /// 500, resets PointShopID to E_ITEM_NONE and hides the popup. Bucks packs are logged as
        /// Earn instead of Spend, and ids with no case still send the purchase but log nothing.
        /// </summary>
        public void Buy_Confirm_OK(int pointshopid)
        {
                Debug.Log("----------Buy_Confirm_OK----------");
                Debug.Log("@@@@@@@@@@           " + pointshopid.ToString() + "           @@@@@@@@@@");
                NordeRenProtocol.instance.SendPointShop(pointshopid);

                // Casting back to the enum lets the cases use item names; the logged amounts are
                // fixed here and are not read from shop data.
                switch ((E_NORDEREN_POINTSHOP_ID)pointshopid)
                {
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_RANDOM_WEAPON1:
                                Zombie.instance.googleAnalytics.LogEvent("Item", "Buy", "WeaponBox", 1);
                                Debug.Log("googleAnalytics - Item_Buy_WeaponBox");
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", 100);
                                Debug.Log("googleAnalytics - Money_Bucks_Spend");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_RANDOM_PARTS1:
                                Zombie.instance.googleAnalytics.LogEvent("Item", "Buy", "PartsBox", 1);
                                Debug.Log("googleAnalytics - Item_Buy_PartsBox");
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", 100);
                                Debug.Log("googleAnalytics - Money_Bucks_Spend");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_RANDOM_TALISMAN1:
                                Zombie.instance.googleAnalytics.LogEvent("Item", "Buy", "TalismanBox", 1);
                                Debug.Log("googleAnalytics - Item_Buy_TalismanBox");
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", 100);
                                Debug.Log("googleAnalytics - Money_Bucks_Spend");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_CANFOOD_10:
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", 100);
                                Debug.Log("googleAnalytics - Money_Bucks_Spend");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_CANFOOD_50:
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", 500);
                                Debug.Log("googleAnalytics - Money_Bucks_Spend");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_CANFOOD_100:
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", 1000);
                                Debug.Log("googleAnalytics - Money_Bucks_Spend");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_CANFOOD_150:
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", 1500);
                                Debug.Log("googleAnalytics - Money_Bucks_Spend");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_BUCKS_5000:
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Earn", 5000);
                                Debug.Log("googleAnalytics - Money_Bucks_Earn");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_BUCKS_12500:
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Earn", 12500);
                                Debug.Log("googleAnalytics - Money_Bucks_Earn");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_BUCKS_37500:
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Earn", 37500);
                                Debug.Log("googleAnalytics - Money_Bucks_Earn");
                                break;
                        case E_NORDEREN_POINTSHOP_ID.E_ITEM_BUCKS_75000:
                                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Earn", 75000);
                                Debug.Log("googleAnalytics - Money_Bucks_Earn");
                                break;
                }

                // Clearing the id after the send keeps a later confirmation from reusing this
                // purchase unless PointShopID is set again.
                _PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_NONE;
                Notice = string.Empty;
        }

        /// <summary>
        /// Plain message with no buttons. Every handler, and the cancel path, closes the popup by
        /// assigning string.Empty here, which also resets the layout to all buttons hidden. No
        /// delegates are attached, so only code can close a non-empty Notice.
        /// </summary>
        public string Notice
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.NOTICE);
                }
        }

        /// <summary>
        /// Message with a single middle OK button that runs Common_OK_Middle.
        /// </summary>
        public string NoticeBtn
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.NOTICE_BTN);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_OK_Middle");
                        EventDelegate.Add(_Btn_OK_Middle.GetComponent<UIButton>().onClick, ed, true);
                }
        }
        /// <summary>
        /// Same single-OK layout, but OK_Middle runs ExitApplication, so acknowledging the message
        /// quits the application.
        /// </summary>
        public string NoticeBtnExit
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.NOTICE_BTN_EXIT);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "ExitApplication");
                        EventDelegate.Add(_Btn_OK_Middle.GetComponent<UIButton>().onClick, ed, true);
                }
        }
        /// <summary>
        /// Shows OK_Right and Cancel; OK_Right is bound to Common_OK_Middle, which only resets the
        /// shop id and closes the popup.
        /// </summary>
        public string NoticeBtnFunction
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.NOTICE_BTN_FUNCTION);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_OK_Middle");
                        EventDelegate.Add(_Btn_OK_Right.GetComponent<UIButton>().onClick, ed, true);
                }
        }

        /// <summary>
        /// Calls _functionName on _target through SendMessage. DontRequireReceiver turns a missing
        /// method into a silent no-op, and a null _target skips the call. The popup is closed
        /// afterwards in both cases.
        /// </summary>
        public void FunctionSerchMission()
        {
                if(_target != null)
                {
                        _target.SendMessage(_functionName,SendMessageOptions.DontRequireReceiver);
                }
                Notice = string.Empty;
        }
        
        /// <summary>
        /// Patch prompt with OK_Right bound to PatchContinue and Cancel bound to Common_Cancel.
        /// </summary>
        public string NoticeBtnPatch
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.NOTICE_BTN_PATCH);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "PatchContinue");
                        EventDelegate.Add(_Btn_OK_Right.GetComponent<UIButton>().onClick, ed, true);
                        EventDelegate ed2 = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_Cancel");
                        EventDelegate.Add(_Btn_Cancel.GetComponent<UIButton>().onClick, ed2, true);
						
                }
        }

        /// <summary>
        /// Closes the popup first, then starts the system patch on the PatchScene component of the
        /// object named PatchSceneUI; that object must be active in the loaded scene for
        /// GameObject.Find to return it.
        /// </summary>
        public void PatchContinue()
        {
			Notice = string.Empty;
			GameObject.Find("PatchSceneUI").GetComponent<PatchScene>().StartSystemPatch();
        }
		
        /// <summary>
        /// Same capture-and-bind flow as Buy_Confirm_MSG, but OK_Right runs
        /// Buy_Confirm_Resetstat_OK, so PointShopID must again be set before this property is
        /// assigned.
        /// </summary>
        public string Buy_Confirm_ResetStat_MSG
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.BUY_CONFIRM_RESETSTAT);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Buy_Confirm_Resetstat_OK");
                        EventDelegate.Parameter parameter = new EventDelegate.Parameter();
                        parameter.value = ((int)_PointShopID);
                        parameter.expectedType = typeof(int);
                        ed.parameters[0] = parameter;
                        EventDelegate.Add(_Btn_OK_Right.GetComponent<UIButton>().onClick, ed, true);
                        EventDelegate ed2 = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "Common_Cancel");
                        EventDelegate.Add(_Btn_Cancel.GetComponent<UIButton>().onClick, ed2, true);
                }
        }

        /// <summary>
        /// Buys the stat reset, then resets the stat points of the player currently selected in
        /// UI_SQUAD and reports the change. All five point fields (hp, attack, critical, defense,
        /// speed) are set to 0 locally before SendUserCharChangeStat and then SendUserCharInfo are
        /// sent. A fixed spend of 2500 bucks is logged whatever id is passed in.
        /// </summary>
        public void Buy_Confirm_Resetstat_OK(int pointshopid)
        {
                Debug.Log("----------Buy_Confirm_OK----------");
                Debug.Log("@@@@@@@@@@           " + pointshopid.ToString() + "           @@@@@@@@@@");

                NordeRenProtocol.instance.SendPointShop(pointshopid);

                //09-14 스테이터스 초기화
                //1. 현재 사용자 선택 코드를 읽어 온다.
                int selectPlayer = UI_SQUAD.instance.playerIndex;
                // charID is the value the stat change message is sent with; selectPlayer is only
                // the local index passed to GetPlayer.
                int charID = UserDataMgr.instance.userGameInfo.GetPlayer(selectPlayer)._charID;

                //2. 선택된 사용자의 스테이터스포인트를 0으로 설정한다.
                UserDataMgr.instance.userGameInfo.GetPlayer(selectPlayer)._hpPoint = 0;
                UserDataMgr.instance.userGameInfo.GetPlayer(selectPlayer)._attackPoint = 0;
                UserDataMgr.instance.userGameInfo.GetPlayer(selectPlayer)._criticalPoint = 0;                
                UserDataMgr.instance.userGameInfo.GetPlayer(selectPlayer)._defensePoint = 0;
								UserDataMgr.instance.userGameInfo.GetPlayer(selectPlayer)._speedPoint = 0;

                Debug.Log("스탯 초기화 !!");

                //3. 서버로 전송한다.
                NordeRenProtocol.instance.SendUserCharChangeStat(charID);
                NordeRenProtocol.instance.SendUserCharInfo();


                Zombie.instance.googleAnalytics.LogEvent("Money", "Bucks", "Spend", 2500);
                Debug.Log("googleAnalytics - Money_Bucks_Spend");

                _PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_NONE;
                Notice = string.Empty;
        }

        /// <summary>
        /// Single-OK prompt whose OK_Middle button runs SerchMission.
        /// </summary>
        public string Serch_Mission_Confirm
        {
                get { return _Text.text; }
                set
                {
                        _Text.text = value;
                        if (_Text.text == string.Empty)
                        {
                                gameObject.SetActive(false);
                        }
                        else
                        {
                                gameObject.SetActive(true);
                        }
                        SetBtn(POPUPTYPE.SERCH_MISSION_CONFIRM);
                        EventDelegate ed = new EventDelegate(gameObject.GetComponent<NoticePopup>(), "SerchMission");
                        EventDelegate.Add(_Btn_OK_Middle.GetComponent<UIButton>().onClick, ed, true);
                }
        }

        /// <summary>
        /// Switches to the map zone search page and closes the popup; the int argument is not read
        /// in the body.
        /// </summary>
        public void SerchMission(int pointshopid)
        {
                UIPageMGR.instance.ChangeMapZoneSerchPage();
                Notice = string.Empty;
        }

        /// <summary>
        /// Application.Quit is ignored in the editor; in a built player it ends the application
        /// with the popup still showing.
        /// </summary>
        public void ExitApplication()
        {
                Application.Quit();
        }

        /// <summary>
        /// Acknowledge handler: clears the pending shop id and closes the popup. It leaves the
        /// button click lists alone and relies on the delegate that just fired removing itself.
        /// </summary>
        public void Common_OK_Middle()
        {
                Debug.Log("----------Common_Cancel----------");
                _PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_NONE;
                Notice = string.Empty;
        }

        /// <summary>
        /// Cancel path for the two-button popups. Only the Cancel delegate that fired removes
        /// itself, so the unchosen Buy or OK_Right delegate would otherwise stay. For example,
        /// after cancelling a Lack_Bucks popup, a later Lack_Gold popup's Buy would run both
        /// Lack_Bucks_Buy and Lack_Gold_Buy. Clearing both lists, then resetting the id and hiding
        /// the popup, prevents that.
        /// </summary>
        public void Common_Cancel()
        {
                Debug.Log("----------Common_Cancel----------");
                _Btn_Buy.GetComponent<UIButton>().onClick.Clear();
                _Btn_OK_Right.GetComponent<UIButton>().onClick.Clear();
                _PointShopID = E_NORDEREN_POINTSHOP_ID.E_ITEM_NONE;
                Notice = string.Empty;
        }
}
