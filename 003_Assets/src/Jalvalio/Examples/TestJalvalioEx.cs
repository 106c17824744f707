/*
 * Draws a second menu of example testers, for charge items and friend management. Each button
 * keeps its target page's enum number as text in its tooltip. A click parses that number back,
 * initialises the tester and sets SUBPAGE, and after that OnGUI and Update forward to that tester.
 * A logout reply, or any error reply handled by TestBase, sends the global Test page back to the
 * title screen.
 */
using System.Collections.Generic;
using UnityEngine;

using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;
using Jalvalio.Data;

namespace Jalvalio.Examples
{
	public class TestJalvalioEx : TestBase
	{

		/// <summary>
		/// Numbering starts at 1, so default(PAGE_SUB), which is 0, is not a member. For that
		/// reason mPage is initialised to MAIN, so the menu draws even before Init is called.
		/// </summary>
		public enum PAGE_SUB
		{
			PAGE_AUNPEX_MAIN = 1,
			PAGE_AUNPEX_CHARGEITEM,  		//충전아이템정보
			PAGE_AUNPEX_FRIENDMANAGER,  	//친구관리

			PAGE_END
		};

		List<GUIContent> mAunpsEx = null;
		PAGE_SUB mPage = PAGE_SUB.PAGE_AUNPEX_MAIN;

		TestChargeItem mTestChargeItem = new TestChargeItem();
		TestFriendManager mTestFriendManager = new TestFriendManager();

		public PAGE_SUB SUBPAGE
		{
			set { mPage = value; }
			get { return mPage; }
		}

		public TestJalvalioEx()
		{
			mAunpsEx = new List<GUIContent>();

			// The tooltip text is the page number as a string. CHARGEITEM is 2, so its tooltip is
			// "2", and the click switch parses it back to 2.
			mAunpsEx.Add(new GUIContent("CHARGEITEM", Util.parseString((int)PAGE_SUB.PAGE_AUNPEX_CHARGEITEM)));
			mAunpsEx.Add(new GUIContent("FRIENDMANAGER", Util.parseString((int)PAGE_SUB.PAGE_AUNPEX_FRIENDMANAGER)));
		}

		#region
		public override void Init(string authid, string authseq)
		{
			base.Init(authid, authseq);

			SUBPAGE = PAGE_SUB.PAGE_AUNPEX_MAIN;
		}

		/// <summary>
		/// Only the charge-item tester gets per-frame Update calls, and only while its page is
		/// shown.
		/// </summary>
		public override void Update()
		{
			switch (SUBPAGE)
			{
                case PAGE_SUB.PAGE_AUNPEX_CHARGEITEM:
                    mTestChargeItem.Update();
                    break;
            }
		}

		#endregion

		#region 화면
		public override void OnGUI()
		{

			switch (SUBPAGE)
			{
				case PAGE_SUB.PAGE_AUNPEX_MAIN: OnGUI_SUB_MAIN(); break;
				case PAGE_SUB.PAGE_AUNPEX_CHARGEITEM: mTestChargeItem.OnGUI(); break;			
				case PAGE_SUB.PAGE_AUNPEX_FRIENDMANAGER: mTestFriendManager.OnGUI(); break;
			}

		}

		public void	OnGUI_SUB_MAIN()
		{

			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("인증키: ");
			GUILayout.Label(AUTHID);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal(GUI.skin.box);
			GUILayout.Label("고유ID: ");
			GUILayout.Label(AUTHSEQ);
			GUILayout.EndHorizontal();

			GUILayout.BeginVertical(GUI.skin.box);
			{
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				{
					for (int i = 0; i < mAunpsEx.Count; i++)
					{
						if (GUILayout.Button(mAunpsEx[i]))
						{
							// A parsed value that matches no case leaves the page unchanged.
							switch (Util.parseInt(mAunpsEx[i].tooltip))
							{
							
								case (int)PAGE_SUB.PAGE_AUNPEX_CHARGEITEM: 
									mTestChargeItem.Init(AUTHID, AUTHSEQ);
									SUBPAGE = PAGE_SUB.PAGE_AUNPEX_CHARGEITEM; 
									break;
								case (int)PAGE_SUB.PAGE_AUNPEX_FRIENDMANAGER:
                                    mTestFriendManager.Init(AUTHID, AUTHSEQ);
									SUBPAGE = PAGE_SUB.PAGE_AUNPEX_FRIENDMANAGER;
									break;
							}
						}
					}
				}
				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();

			// The view changes only when the logout reply reaches onCallbackResult.
			if (GUILayout.Button("LOGOUT"))
			{
				sendLogoutPacket();
			}
		}

		#endregion


		#region Packet파트

		/**
		 * 서버로부터의 결과값 받기
		 */
		public override void onCallbackResult(BasePacket packet)
		{
            // base handles errors by returning to the title screen and setting mPacket to null, so
            // only successful replies reach the switch below.
            base.onCallbackResult(packet);

            if (Util.isNullOrEmpty(mPacket))
            {
                return;
            }

            switch (mPacket)
            {
                case "logout":
                    Test.Instance().PAGE = Test.TEST_PAGE.PAGE_TITLE_MAIN;
                    break;
            }
		}

        #endregion


        #region Send명령어

        //로그아웃
        void sendLogoutPacket()
		{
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


		#endregion
    }
}
