/*
 * Test page for user logs. Init fetches the log list, and the callback stores a received
 * userloginfo packet for OnGUI_MAIN to list. After a userlogdata reply, which the ADD LOG button
 * triggers, it fetches the list again so the new entry shows. Both sends need AUTHID from
 * base.Init; without it they set mResult to "NEED LOGIN" and send nothing.
 */
using UnityEngine;

using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Data;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestUserLog : TestBase
	{
		public const int LOG_TYPE = UserLogDataPacket.MIN_TYPE;

		public TestUserLog()
		{
		}

		public override void Init(string authid, string authseq)
		{
			base.Init(authid, authseq);

			sendUserLogInfoPacket();
		}

		public override void OnGUI()
		{
			switch(PAGE)
			{
			case PAGE_BASE.PAGE_MAIN : OnGUI_MAIN();	break;
			}
		}

		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			{
				// The element-name check guards the cast, and the list stays hidden until a
				// userloginfo response has been stored.
				if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("userloginfo"))
				{
					UserLogInfoPacket tPacket = (UserLogInfoPacket)TEMPPACKET;

					Test.Instance().OnGUI_NETINFO(tPacket);

					GUILayout.Label("TYPE / NAME / LPARAM / RPARAM / MESSAGE / TIME");

					scrollVector = GUILayout.BeginScrollView(scrollVector);
					{
						for(int i = 0; i < tPacket.getItemCount(); i++)
						{
							UserLog log = tPacket.getResult(i);

							GUILayout.Label(log.getType() + "/" + log.getName() + "/" + log.getLparam() + "/" + log.getRparam() + "/" + log.getMessage() + "/" + log.getRegTime());
						}
					}
					GUILayout.EndScrollView();
				}
			}
			GUILayout.EndVertical();

			if(GUILayout.Button("ADD LOG"))
			{
				sendUserLogDataPacket("TEST", "HELLO");
			}

			if(GUILayout.Button("BACK"))
			{
				Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
			}
		}

		#region Packet파트

		/**
		 * 서버로부터의 결과값 받기
		 */
		public override void onCallbackResult(BasePacket packet)
		{
			base.onCallbackResult(packet);

			// An empty mPacket leaves nothing to dispatch, so the page and the stored packet stay
			// unchanged.
			if(Util.isNullOrEmpty(mPacket))
			{
				return;
			}

			switch(mPacket)
			{
			case "userloginfo":
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;
			case "userlogdata":
				// Adding a log chains a list request, so the new entry appears once that reply is
				// stored.
				sendUserLogInfoPacket();
				break;
			}
		}

		#endregion

		#region Send명령어

		//UserLog정보
		void sendUserLogInfoPacket()
		{
			if(string.IsNullOrEmpty(AUTHID))
			{
				mResult = "NEED LOGIN";
				return;
			}
			UserLogInfoPacket tPacket = new UserLogInfoPacket();
			tPacket.setmCallbackResult(onCallbackResult);
			tPacket.setAuthId(AUTHID);
			// Passing 0 asks for logs of every type.
			tPacket.setLog(0);	// 0: 모든 TYPE
			JalvalioManager.Instance().addRequest(tPacket);
		}

		//UserLog추가
		void sendUserLogDataPacket(string name, string message)
		{
			if(string.IsNullOrEmpty(AUTHID))
			{
				mResult = "NEED LOGIN";
				return;
			}
			UserLogDataPacket tPacket = new UserLogDataPacket();
			tPacket.setmCallbackResult(onCallbackResult);
			tPacket.setAuthId(AUTHID);
			// Every entry added here uses LOG_TYPE, which equals UserLogDataPacket.MIN_TYPE.
			tPacket.addLog(LOG_TYPE, name, message);
			JalvalioManager.Instance().addRequest(tPacket);
		}

		#endregion
	}
}
