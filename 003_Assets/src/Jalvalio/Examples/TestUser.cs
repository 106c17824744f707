/*
 * Shows the logged in user's profile and lets it be edited or dropped through Jalvalio requests.
 * Init queues a userinfo request, whose reply is stored and listed by the main page. The edit
 * button copies nickname and image URL into mNAME and mIMGURL and opens the data page, whose SEND
 * queues a userdata request; that reply triggers a new userinfo request so the main page shows the
 * saved values. A userdropout reply, or a failed logout, sends the whole test app back to its
 * title page.
 */
using UnityEngine;

using System;

using Jalvalio.Packet;
using Jalvalio.Base;
using Jalvalio.Utils;
using Jalvalio.Net.Protocol;

namespace Jalvalio.Examples
{
    public class TestUser : TestBase
    {
        /// <summary>
        /// Edit buffers for the data page's text fields, filled from the stored userinfo packet
        /// when the edit page is opened.
        /// </summary>
        string mNAME = null;
        string mIMGURL = null;

        // Use this for initialization
        public override void Init(string authid, string authseq)
        {
            base.Init(authid, authseq);
            this.sendUserInfoPacket();
        }

        public override void OnGUI()
        {
            switch (this.PAGE)
            {
                case PAGE_BASE.PAGE_MAIN:
                    OnGUI_USER_MAIN();
                    break;
                case PAGE_BASE.PAGE_DATA:
                    OnGUI_USER_DATA();
                    break;
            }
        }

        /// <summary>
        /// Draws no packet data; it only edits the two buffers and sends them.
        /// </summary>
        private void OnGUI_USER_DATA()
        {
            GUILayout.BeginVertical(GUI.skin.box);

            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.Label("닉네임:  ");
            mNAME = GUILayout.TextField(mNAME);
            GUILayout.EndHorizontal();


            GUILayout.BeginHorizontal(GUI.skin.box);
            GUILayout.Label("이미지 URL: ");
            mIMGURL = GUILayout.TextField(mIMGURL);
            GUILayout.EndHorizontal();

            GUILayout.EndVertical();


            if (GUILayout.Button("SEND"))
            {
                this.sendUserDataPacket();
            }

            if (GUILayout.Button("BACK"))
            {
                // Returns without sending; the buffers are overwritten from the stored packet the
                // next time the edit page opens.
                this.PAGE = PAGE_BASE.PAGE_MAIN;
            }
        }

        private void OnGUI_USER_MAIN()
        {
            GUILayout.BeginVertical(GUI.skin.box);
            // 패킷이 있을 경우
            if (this.mTempPacket != null && this.mTempPacket.getElementName().Equals("userinfo"))
            {
                UserInfoPacket mPacket = (UserInfoPacket)this.mTempPacket;

                Test.Instance().OnGUI_NETINFO(mPacket);

                GUILayout.BeginHorizontal(GUI.skin.box);
                GUILayout.Label("고유ID(AUTHSEQ): ");
                GUILayout.Label(mPacket.getAuthSeq());
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal(GUI.skin.box);
                GUILayout.Label("인증TYPE: ");
                // The auth type goes through Util.parseString before it is shown as a label.
                GUILayout.Label(Util.parseString(mPacket.getAuthType()));
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal(GUI.skin.box);
                GUILayout.Label("로그인ID: ");
                GUILayout.Label(mPacket.getLoginId());
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal(GUI.skin.box);
                GUILayout.Label("닉네임: ");
                GUILayout.Label(mPacket.getNickName());
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal(GUI.skin.box);
                GUILayout.Label("이미지 URL: ");
                GUILayout.Label(mPacket.getImgUrl());
                GUILayout.EndHorizontal();
            }
            GUILayout.EndVertical();


            // 유저 데이터 변경
            if (GUILayout.Button("변경") && this.mTempPacket is UserInfoPacket)
            {
                // The button is evaluated first so it is always laid out; the type test guards
                // this cast when no userinfo reply is stored yet.
                UserInfoPacket mPacket = (UserInfoPacket)this.mTempPacket;
                mNAME = mPacket.getNickName();
                mIMGURL = mPacket.getImgUrl();
                this.PAGE = PAGE_BASE.PAGE_DATA;
            }
            // 유저 탈퇴
            if (GUILayout.Button("탈퇴"))
            {
                // No confirmation step: a click queues the drop out request right away.
                this.sendUserDropOutPacket();
            }

            if (GUILayout.Button("BACK"))
            {
                Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
            }
        }


        public override void onCallbackResult(BasePacket packet)
        {
            // Unlike the other test screens this override does not call the base callback; it
            // checks the error code itself and returns early on any non-zero value.
            if (packet.getError() != 0)
            {
				// 게임종료 요청 결과
				if(packet.getElementName().Equals("logout"))
				{
					// A failed logout still moves the app to the title page; other failures keep
					// the current page.
					Test.Instance().PAGE = Test.TEST_PAGE.PAGE_TITLE_MAIN;
				}

                // The packet's text goes into mResult and the error code is logged.
                this.mResult = packet.ToString();
				Jalvalio.Utils.Log.d("CALLBACK ERROR", Util.parseString(packet.getError()));
                return;
            }
            
            // mPacket is set only for replies without an error.
            this.mPacket = packet.getElementName();

            switch (packet.getElementName())
            {
                case "userdata":
                    // A saved change is not read from this reply; userinfo is fetched again and
                    // its reply returns to the main page.
                    this.sendUserInfoPacket();
                    break;
                case "userinfo":
                    this.TEMPPACKET = packet;
                    this.PAGE = PAGE_BASE.PAGE_MAIN;
                    break;
                case "userdropout":
                    // After the drop out succeeds the app goes to the title page instead of back
                    // to this screen.
                    Test.Instance().PAGE = Test.TEST_PAGE.PAGE_TITLE_MAIN;
                    break;
            }
        }

        private void sendUserDataPacket()
        {
            if (string.IsNullOrEmpty(mAuthID))
            {
                this.mResult = "NEED LOGIN";
                return;
            }

            // 패킷을 만듬
            UserDataPacket mPacket = new UserDataPacket();
            // 콜백 등록
            mPacket.setmCallbackResult(this.onCallbackResult);
            mPacket.setAuthId(this.mAuthID);

            // Duplicate flag is fixed at 0, and the buffers are sent as they are, with no check
            // for empty values.
            mPacket.setDuplicate(0);
            mPacket.setNickName(this.mNAME);
            mPacket.setImageUrl(this.mIMGURL);

            JalvalioManager.Instance().addRequest(mPacket);
        }

        private void sendUserInfoPacket()
        {
            if (string.IsNullOrEmpty(mAuthID))
            {
                this.mResult = "NEED LOGIN";
                return;
            }

            // 패킷을 만듬
            UserInfoPacket mPacket = new UserInfoPacket();
            // 콜백 등록
            mPacket.setmCallbackResult(this.onCallbackResult);
            mPacket.setAuthId(this.mAuthID);

            JalvalioManager.Instance().addRequest(mPacket);

        }

        private void sendUserDropOutPacket()
        {
            if (string.IsNullOrEmpty(mAuthID))
            {
                this.mResult = "NEED LOGIN";
                return;
            }

            // 패킷을 만듬
            UserDropOutPacket mPacket = new UserDropOutPacket();
            // 콜백 등록
            mPacket.setmCallbackResult(this.onCallbackResult);
            mPacket.setAuthId(this.mAuthID);

            JalvalioManager.Instance().addRequest(mPacket);
        }

    }
}
