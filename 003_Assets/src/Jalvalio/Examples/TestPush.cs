/*
 * Runs a Unity GUI test screen for push notifications: it fetches push info, sends or clears a
 * push key, and sends a message. Init queues the info request. Responses return through
 * onCallbackResult, which stores info and message responses in TEMPPACKET and sets PAGE. A key
 * response is not stored; it only queues a new info request. OnGUI draws the page that PAGE names.
 * Every send method needs mAuthID and otherwise just sets mResult to NEED LOGIN.
 */
using UnityEngine;
using System;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestPush : TestBase
	{
		public TestPush()
		{
		}
				
		public override void Init(string authid, string authseq) {
			base.Init(authid, authseq);
			
			sendPushInfoPacket();
		}
		
		public override void OnGUI() {
			switch(PAGE) {
			case PAGE_BASE.PAGE_MAIN : OnGUI_MAIN();
				break;
			case PAGE_BASE.PAGE_RESULT : OnGUI_RESULT();
				break;
			default:
				break;
			}
			
		}
		
		public void OnGUI_RESULT() {
			GUILayout.BeginVertical(GUI.skin.box);
			// A message response shows only its network info. BACK queues a new info request, so
			// the main page is redrawn from a fresh response.
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("messagepush")) {
				MessagePushPacket packet = (MessagePushPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
			}
			GUILayout.EndVertical();
			if(GUILayout.Button("BACK")) {
				sendPushInfoPacket();
			}
		}
		
		public void OnGUI_MAIN() {
			GUILayout.BeginVertical(GUI.skin.box);
			// The project and push IDs appear only once an info response is stored. The PUSH
			// MESSAGE button sits inside this check, so no message can be sent before that.
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("pushinfo")) {
				PushInfoPacket packet = (PushInfoPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
				GUILayout.Label("ProjectID: ");
				GUILayout.Label(packet.getProjectID());
				GUILayout.Label("PUSHID: ");
				GUILayout.Label(packet.getPushID());
				if(GUILayout.Button("PUSH MESSAGE")) {
					string message = "HELLO";
					sendMessagePushPacket(message);
				}
			}
			GUILayout.EndVertical();
			

			// The two key buttons are outside the check above and work even before any info has
			// arrived. One sends the fixed key 123456789 and the other sends an empty key.
			GUILayout.BeginHorizontal(GUI.skin.box);
			if(GUILayout.Button("등록")) {
				string pushkey = "123456789";
				sendPushDataPacket(pushkey);
			}
			if(GUILayout.Button("해제")) {
				sendPushDataPacket(string.Empty);
			}
			GUILayout.EndHorizontal();
			if(GUILayout.Button("BACK")) {
				Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
			}
		}
		
		public override void onCallbackResult(BasePacket packet) {
			base.onCallbackResult(packet);
			if(Util.isNullOrEmpty(mPacket)) {
				return;
			}
			
			switch(mPacket) {
			case "pushinfo":
			{
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;
			}
			// A key response is not stored. Instead it queues an info request, and that response
			// refreshes the main page with the current push ID.
			case "pushdata" :
			{
				sendPushInfoPacket();
				break;
			}
			case "messagepush" :
			{
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_RESULT;
				break;
			}
			default:
				break;
			}
		}
		
		
		
		private void sendPushDataPacket(string pushid) {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			PushDataPacket packet = new PushDataPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			// This request and the info request both send platform type 1.
			packet.setPlatFormType(1);
			packet.setPushKey(pushid);
			JalvalioManager.Instance().addRequest(packet);
		}
		
		private void sendPushInfoPacket() {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			PushInfoPacket packet = new PushInfoPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setPlatFormType(1);
			JalvalioManager.Instance().addRequest(packet);
		} 
		
		private void sendMessagePushPacket(string message) {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			MessagePushPacket packet = new MessagePushPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setMessage(message);
			// The message also carries the AUTHSEQ held by the base class, passed through
			// addToAuthSeq.
			packet.addToAuthSeq(AUTHSEQ);
			JalvalioManager.Instance().addRequest(packet);
		}
	}
}
