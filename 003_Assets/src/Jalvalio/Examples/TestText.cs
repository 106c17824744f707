/*
 * Shows the text entries returned by a single textinfo request. Init queues that request;
 * onCallbackResult stores the reply and selects the main page, and OnGUI_USER_MAIN lists each
 * entry's id, type and text from the stored packet.
 */
using UnityEngine;

using System;

using Jalvalio.Packet;
using Jalvalio.Base;
using Jalvalio.Utils;
using Jalvalio.Net;
using Jalvalio.Net.Protocol;

namespace Jalvalio.Examples
{
    public class TestText : TestBase
    {
        public override void Init(string authid, string authseq)
        {
            base.Init(authid, authseq);

            this.sendTextInfoPacket();
        }

        public override void OnGUI()
        {
            // PAGE_MAIN is the only page drawn; any other PAGE value leaves the screen empty.
            switch (this.PAGE)
            {
                case PAGE_BASE.PAGE_MAIN:
                    this.OnGUI_USER_MAIN();
                    break;
            }
        }

        private void OnGUI_USER_MAIN()
        {
            GUILayout.BeginVertical(GUI.skin.box);
            // 패킷이 있을 경우
            if (this.mTempPacket != null && this.mTempPacket.getElementName().Equals("textinfo"))
            {
                // The cast relies on the element name check against textinfo just above.
                TextInfoPacket mPacket = (TextInfoPacket)this.mTempPacket;

                Test.Instance().OnGUI_NETINFO(mPacket);

                GUILayout.Label("ID / TYPE / TEXT");


                scrollVector = GUILayout.BeginScrollView(scrollVector);
                for (int i = 0; i < mPacket.getItemCount(); i++)
                {
                    TextInfoPacket.Text text = mPacket.getText(i);

                    // Each entry sits in its own boxed group, opened and closed inside the loop so
                    // the groups stay paired.
                    GUILayout.BeginVertical(GUI.skin.box);
                    GUILayout.Label(text.getId() + " / " + text.getType() + " / " + text.getText());
                    GUILayout.EndVertical();
                }
                GUILayout.EndScrollView();
            }
            GUILayout.EndVertical();

            if (GUILayout.Button("BACK"))
            {
                Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
            }
        }

        public override void onCallbackResult(BasePacket packet)
        {
            base.onCallbackResult(packet);
            // Replies are ignored when mPacket, read after the base callback, is null or empty.
            if (Util.isNullOrEmpty(this.mPacket))
            {
                return;
            }

            switch (this.mPacket)
            {
                case "textinfo":
                    this.TEMPPACKET = packet;
                    this.PAGE = PAGE_BASE.PAGE_MAIN;
                    break;
            }
        }

        private void sendTextInfoPacket()
        {
            if (string.IsNullOrEmpty(mAuthID))
            {
                this.mResult = "NEED LOGIN";
                return;
            }

            // 패킷을 만듬
            TextInfoPacket mPacket = new TextInfoPacket();
            // 콜백 등록
            mPacket.setmCallbackResult(this.onCallbackResult);
            mPacket.setAuthId(this.mAuthID);

            // Category is fixed at 0; the screen has no way to ask for another.
            mPacket.setCategory(0);

            JalvalioManager.Instance().addRequest(mPacket);
        }
    }
}
