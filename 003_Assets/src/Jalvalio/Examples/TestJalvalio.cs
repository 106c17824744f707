/*
 * Draws the top-level menu of example testers once a user is logged in. The constructor fills
 * mAunps with one button label per feature. Pressing a label in OnGUI_JALVALIO_MAIN initialises
 * the matching tester with the current AUTHID and AUTHSEQ and sets mPage. OnGUI then forwards each
 * GUI pass to that tester until SUBPAGE is set back to the main page. Each tester registers its
 * own callback on the packets it sends, so only the logout, device and message-info replies sent
 * from here reach this class's onCallbackResult. Init also requests the new-message count shown on
 * the menu.
 */
using UnityEngine;
using System.Collections.Generic;

using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;
using Jalvalio.Data;

namespace Jalvalio.Examples
{

    public class TestJalvalio : TestBase
    {

        /// <summary>
        /// These are the pages of this menu. Each value from USER to FILE is drawn by one tester
        /// object, and MAIN and DEVICEDATA are drawn here. PAGE_END has no case in OnGUI and draws
        /// nothing.
        /// </summary>
        public enum PAGE_AANP
        {
            PAGE_JALVALIO_MAIN = 0,
            PAGE_JALVALIO_DEVICEDATA,
            PAGE_JALVALIO_USER,				//사용자정보
            PAGE_JALVALIO_FRIEND,			//친구정보
            PAGE_JALVALIO_BANNER,			//배너정보
            PAGE_JALVALIO_EVENT,			//이벤트정보
            PAGE_JALVALIO_MESSAGE,			//메시지정보
            PAGE_JALVALIO_ITEM,				//사용자아이템정보
            PAGE_JALVALIO_RANK, 			//랭킹정보
            PAGE_JALVALIO_OBJECT,
            PAGE_JALVALIO_SHOP,				//상점정보
            PAGE_JALVALIO_POINTSHOP,    	//포인트샵정보
            PAGE_JALVALIO_TEAM,				//팀정보
            PAGE_JALVALIO_TEXT,				//관련텍스트정보
            PAGE_JALVALIO_CS,				//고객센터정보
            PAGE_JALVALIO_PUSH,				//푸시정보
            PAGE_JALVALIO_USERLOG,			//사용자로그
            PAGE_JALVALIO_RANDOMBOX,		//랜덤박스정보
            PAGE_JALVALIO_FILE,				//로컬 파일관리

            PAGE_END
        };

        /// <summary>
        /// These are the button labels. OnGUI_JALVALIO_MAIN matches them by their text, not by
        /// their index, so the order of the list only sets the order on screen.
        /// </summary>
        List<GUIContent> mAunps = null;
        /// <summary>
        /// This field is separate from the base class's PAGE. It is exposed as SUBPAGE and decides
        /// what OnGUI draws.
        /// </summary>
        PAGE_AANP mPage;

        /// <summary>
        /// Holds the new-message count from the last successful messageinfos reply. It stays 0
        /// until such a reply arrives.
        /// </summary>
        int messagecount = 0;
        /// <summary>
        /// Each tester is created once together with this menu and is reused. Choosing it again
        /// calls its Init again on the same object, so data it holds persists unless its Init
        /// resets it.
        /// </summary>
        TestUser mTestUser = new TestUser();
        TestFriend mTestFriend = new TestFriend();
        TestBanner mTestBanner = new TestBanner();
        TestEvent mTestEvent = new TestEvent();
        TestMessage mTestMessage = new TestMessage();
        TestItem mTestItem = new TestItem();
        TestRank mTestRank = new TestRank();
        TestObject mTestObject = new TestObject();
        TestShop mTestShop = new TestShop();
        TestPointShop mTestPointShop = new TestPointShop();
        TestTeam mTestTeam = new TestTeam();
        TestText mTestText = new TestText();
        TestCS mTestCS = new TestCS();
        TestPush mTestPush = new TestPush();
        TestUserLog mTestUserLog = new TestUserLog();
        TestRandomBox mTestRandomBox = new TestRandomBox();
        TestFile mTestFile = new TestFile();


        public PAGE_AANP SUBPAGE
        {
            set { mPage = value; }
            get { return mPage; }
        }

        /// <summary>
        /// To add a tester, add a label here, a PAGE_AANP value, a field, a case in
        /// OnGUI_JALVALIO_MAIN that calls its Init and sets mPage, and a case in OnGUI. A label
        /// with no case in the click switch does nothing.
        /// </summary>
        public TestJalvalio()
        {
            mAunps = new List<GUIContent>();

            mAunps.Add(new GUIContent("devicedata"));
            mAunps.Add(new GUIContent("userinfo"));
            mAunps.Add(new GUIContent("userfriendsinfo"));
            mAunps.Add(new GUIContent("bannerinfos"));
            mAunps.Add(new GUIContent("eventinfos"));
            mAunps.Add(new GUIContent("messageinfos"));
            mAunps.Add(new GUIContent("itemsinfo"));
            mAunps.Add(new GUIContent("ranksinfo"));
            mAunps.Add(new GUIContent("objectinfo"));
            mAunps.Add(new GUIContent("shopinfos"));
            mAunps.Add(new GUIContent("pointshopinfo"));
            mAunps.Add(new GUIContent("teaminfos"));
            mAunps.Add(new GUIContent("textinfo"));
            mAunps.Add(new GUIContent("csdata"));
            mAunps.Add(new GUIContent("pushinfo"));
            mAunps.Add(new GUIContent("userloginfo"));
            mAunps.Add(new GUIContent("randomboxinfo"));
            mAunps.Add(new GUIContent("fileinfo"));
        }

        #region
        public override void Init(string authid, string authseq)
        {
            base.Init(authid, authseq);

            // This returns the view to the menu even if a tester page was shown before Init was
            // called.
            SUBPAGE = PAGE_AANP.PAGE_JALVALIO_MAIN;

            // Category 1 is sent without pos or count, because sendMessageInfosPacket sets those
            // only for category 0. The reply updates messagecount.
            sendMessageInfosPacket(1);

        }

        #endregion

        #region 화면
        /// <summary>
        /// Runs on every GUI pass. Only one page is drawn per pass, chosen by mPage.
        /// </summary>
        public override void OnGUI()
        {

            switch (mPage)
            {
                case PAGE_AANP.PAGE_JALVALIO_MAIN:
                    OnGUI_JALVALIO_MAIN();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_DEVICEDATA:
                    OnGUI_JALVALIO_DEVICEDATA();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_USER:
                    mTestUser.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_FRIEND:
                    mTestFriend.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_BANNER:
                    mTestBanner.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_EVENT:
                    mTestEvent.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_MESSAGE:
                    mTestMessage.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_ITEM:
                    mTestItem.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_RANK:
                    mTestRank.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_OBJECT:
                    mTestObject.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_SHOP:
                    mTestShop.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_POINTSHOP:
                    mTestPointShop.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_TEAM:
                    mTestTeam.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_TEXT:
                    mTestText.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_CS:
                    mTestCS.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_PUSH:
                    mTestPush.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_USERLOG:
                    mTestUserLog.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_RANDOMBOX:
                    mTestRandomBox.OnGUI();
                    break;
                case PAGE_AANP.PAGE_JALVALIO_FILE:
                    mTestFile.OnGUI();
                    break;
            }

        }

        /// <summary>
        /// Draws the auth key, the new-message count and one button per mAunps entry. The buttons
        /// sit inside a scroll view whose position is kept in scrollVector between passes.
        /// </summary>
        private void OnGUI_JALVALIO_MAIN()
        {
            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.Label("인증키: ");
            GUILayout.Label(AUTHID);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.Label("새로운 메세지 갯수: ");
            GUILayout.Label(Util.parseString(messagecount));
            GUILayout.EndHorizontal();

            GUILayout.BeginVertical(GUI.skin.box);
            {
                scrollVector = GUILayout.BeginScrollView(scrollVector);
                {
                    for (int i = 0; i < mAunps.Count; i++)
                    {
                        // GUILayout.Button returns true only in the pass where the button is
                        // clicked, so each Init and page switch below runs once per click.
                        if (GUILayout.Button(mAunps[i]))
                        {
                            switch (mAunps[i].text)
                            {
                                // devicedata has no tester object. It only sends the packet, and
                                // the page changes when onCallbackResult receives a successful
                                // reply.
                                case "devicedata":
                                    sendDevicePacket();
                                    break;
                                case "userinfo":
                                    // Init runs before the page switch, so the tester holds the
                                    // auth values before its OnGUI first runs. TestBanner, for
                                    // one, also queues its first request inside Init.
                                    mTestUser.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_USER;
                                    break;
                                case "userfriendsinfo":
                                    mTestFriend.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_FRIEND;
                                    break;
                                case "bannerinfos":
                                    mTestBanner.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_BANNER;
                                    break;
                                case "eventinfos":
                                    mTestEvent.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_EVENT;
                                    break;
                                case "messageinfos":
                                    mTestMessage.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_MESSAGE;
                                    break;
                                case "itemsinfo":
                                    mTestItem.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_ITEM;
                                    break;
                                case "ranksinfo":
                                    mTestRank.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_RANK;
                                    break;
                                case "objectinfo":
                                    mTestObject.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_OBJECT;
                                    break;
                                case "shopinfos":
                                    mTestShop.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_SHOP;
                                    break;
                                case "pointshopinfo":
                                    mTestPointShop.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_POINTSHOP;
                                    break;
                                case "teaminfos":
                                    mTestTeam.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_TEAM;
                                    break;
                                case "textinfo":
                                    mTestText.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_TEXT;
                                    break;
                                case "csdata":
                                    mTestCS.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_CS;
                                    break;
                                case "pushinfo":
                                    mTestPush.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_PUSH;
                                    break;
                                case "userloginfo":
                                    mTestUserLog.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_USERLOG;
                                    break;
                                case "randomboxinfo":
                                    mTestRandomBox.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_RANDOMBOX;
                                    break;
                                case "fileinfo":
                                    mTestFile.Init(AUTHID, AUTHSEQ);
                                    mPage = PAGE_AANP.PAGE_JALVALIO_FILE;
                                    break;
                            }
                        }
                    }
                }
                GUILayout.EndScrollView();
            }
            GUILayout.EndVertical();

            // The view leaves the menu only when the logout reply comes back to onCallbackResult.
            // With no AUTHID nothing is sent and the menu stays.
            if (GUILayout.Button("LOGOUT"))
            {
                sendLogoutPacket();
            }

        }


        #endregion

        #region GUI화면

        /// <summary>
        /// Shows the device reply kept in TEMPPACKET. The element-name check guards the cast, and a
        /// BACK press returns to the menu.
        /// </summary>
        private void OnGUI_JALVALIO_DEVICEDATA()
        {
            GUILayout.BeginVertical(GUI.skin.box);
            {
                if (TEMPPACKET != null && TEMPPACKET.getElementName().Equals("devicedata"))
                {
                    DevicePacket tPacket = (DevicePacket)TEMPPACKET;

                    Test.Instance().OnGUI_NETINFO(tPacket);
                }
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("BACK"))
            {
                mPage = PAGE_AANP.PAGE_JALVALIO_MAIN;
            }
        }

        #endregion

        #region Packet파트

        /**
         * 서버로부터의 결과값 받기
         */
        public override void onCallbackResult(BasePacket packet)
        {
            // Unlike TestBase.onCallbackResult, this does not call base. Only a failed logout
            // leads back to the title screen, any other error keeps the current page, and mPacket
            // keeps its previous value.
            if (packet.getError() != 0)
            {
                if (packet.getElementName().Equals("logout"))
                {
                    Test.Instance().PAGE = Test.TEST_PAGE.PAGE_TITLE_MAIN;
                }

                // mResult receives the packet's text, and the error code is written with Log.d.
                mResult = packet.ToString();
                Log.d("CALLBACK ERROR", Util.parseString(packet.getError()));
            }
            else
            {
                mPacket = packet.getElementName();
                switch (packet.getElementName())
                {
                    case "logout":
                        Test.Instance().PAGE = Test.TEST_PAGE.PAGE_TITLE_MAIN;
                        break;
                    // The device page is opened only here, after the reply has been stored in
                    // TEMPPACKET.
                    case "devicedata":
                        {
                            TEMPPACKET = packet;
                            mPage = PAGE_AANP.PAGE_JALVALIO_DEVICEDATA;
                            break;
                        }
                    case "messageinfos":
                        {
                            // The element name selects the cast, and only the new-message count is
                            // read from the reply.
                            MessageInfosPacket tPacket = (MessageInfosPacket)packet;
                            messagecount = tPacket.getNewMessageCount();
                            break;
                        }
                }
            }
        }

        #endregion

        #region Send명령어

        //로그아웃
        void sendLogoutPacket()
        {
            // Without an AUTHID, mResult is set to "NEED LOGIN", nothing is queued and no callback
            // follows.
            if (string.IsNullOrEmpty(AUTHID))
            {
                mResult = "NEED LOGIN";
                return;
            }
            LogoutPacket tPacket = new LogoutPacket();
            tPacket.setmCallbackResult(onCallbackResult);
            tPacket.setAuthId(AUTHID);
            JalvalioManager.Instance().addRequest(tPacket);
        }

        //기기정보
        void sendDevicePacket()
        {
            if (string.IsNullOrEmpty(AUTHID))
            {
                mResult = "NEED LOGIN";
                return;
            }
            DevicePacket tPacket = new DevicePacket();
            tPacket.setmCallbackResult(onCallbackResult);
            tPacket.setAuthId(AUTHID);

            // Model is the Unity runtime platform name, PlatVer is the Unity engine version, and
            // Lancode is the name of the system language enum value.
            tPacket.setModel(Application.platform.ToString());   //모델명을 입력한다
            tPacket.setPlatVer(Application.unityVersion);   //unity 버전을 얻는다.
            tPacket.setLancode(Application.systemLanguage.ToString());   //시스템 언어를 얻는다.
            // The platform field is always the literal "android", whatever Application.platform
            // reports.
            tPacket.setPlatForm("android");    //안드로이드

            JalvalioManager.Instance().addRequest(tPacket);
        }

        void sendMessageInfosPacket(int category)
        {
            if (string.IsNullOrEmpty(AUTHID))
            {
                mResult = "NEED LOGIN";
                return;
            }
            MessageInfosPacket tPacket = new MessageInfosPacket();
            tPacket.setmCallbackResult(onCallbackResult);
            tPacket.setAuthId(AUTHID);

            tPacket.setCategory(category);
            // The tag carries the category as text, so category 1 gives the tag "1".
            tPacket.setTag(Util.parseString(category));

            // Only category 0 asks for a page of messages, starting at position 0 with a count of
            // 10. Other categories, such as the 1 sent from Init, set no pos or count.
            if (category == 0)
            {
                tPacket.setPos(0);
                tPacket.setCount(10);
            }

            // The expiry is 7 days for every category.
            tPacket.setExpiryDays(7);
            JalvalioManager.Instance().addRequest(tPacket);
        }

        #endregion
    }
}
