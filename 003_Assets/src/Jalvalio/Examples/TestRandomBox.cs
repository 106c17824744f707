/*
 * Runs a Unity GUI test screen for random boxes: it lists the boxes and, for each box, can send
 * one of three kinds of result request. Init queues the info request. onCallbackResult stores info
 * responses and shows the main page, and stores result responses and shows the result page. OnGUI
 * draws whichever page PAGE names. All three result variants build the same packet type and differ
 * only in category, count and tag, so each of their responses lands on the same result page. Every
 * send method needs mAuthID and otherwise only sets mResult.
 */
using UnityEngine;
using System;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestRandomBox : TestBase
	{
		public TestRandomBox()
		{
		}
		
		public override void Init(string authid, string authseq) {
			base.Init(authid, authseq);
			
			sendRandomBoxInfoPacket();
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
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("randomboxresult")) {
				RandomBoxResultPacket packet = (RandomBoxResultPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
				// The remaining time is printed exactly as the packet returns it, with no
				// conversion.
				GUILayout.Label(string.Format("REMAINTIME = {0}", packet.getRemainTime()));
				GUILayout.Label("IDX / NAME / RATE ");
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				// Each row joins idx, name and rate with slashes. An empty result list leaves only
				// the header and BACK.
				for(int i = 0 ; i < packet.getItemCount() ; i++) {
					RandomBoxResultPacket.RandomBoxResult result = packet.getResult(i);
					GUILayout.Label(result.getIdx() + "/" + result.getName() + "/" + result.getRate());
				}
				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();
			if(GUILayout.Button("BACK")) {
				// BACK re-requests the box list. The main page returns once that response is
				// stored.
				sendRandomBoxInfoPacket();
			}
		}
		
		public void OnGUI_MAIN() {
			GUILayout.BeginVertical(GUI.skin.box);
			// The cast below is made only when the stored packet is an info response; otherwise
			// only the box and BACK are drawn.
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("randomboxinfo")) {
				RandomBoxInfoPacket packet = (RandomBoxInfoPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
				GUILayout.Label("IDX / TYPE / NAME / DESC ");
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				for(int i = 0 ; i < packet.getItemCount() ; i++) {
					RandomBoxInfoPacket.RandomBox randombox = packet.getResult(i);
					GUILayout.Label(randombox.getIdx() + "/" + randombox.getType() + "/" + randombox.getName()+ "/"+  randombox.getDesc());
					// Each row gets four buttons, and the clicked one sends that box's name. So in
					// every request the name, not the idx, identifies the box.
					if(GUILayout.Button("선택 1")) {
						sendRandomBoxResultPacket(randombox.getName(), 1);
					}
					if(GUILayout.Button("선택 10")) {
						sendRandomBoxResultPacket(randombox.getName(), 10);
					}
					if(GUILayout.Button("리스트")) {
						sendRandomBoxResultPacket_list(randombox.getName());
					}
					if(GUILayout.Button("초기화")) {
						sendRandomBoxResultPacket_init(randombox.getName());
					}
				}
				
				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();
			if(GUILayout.Button("BACK")) {
				Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
			}
		}
		
		public override void onCallbackResult(BasePacket packet) {
			base.onCallbackResult(packet);
			// A response with a null or empty mPacket leaves the current page and the stored
			// packet unchanged.
			if(Util.isNullOrEmpty(mPacket)) {
				return;
			}
			
			switch(mPacket) {
			case "randomboxinfo":
			{
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;
			}	
			case "randomboxresult" :
			{
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_RESULT;
				break;
			}
			default:
				break;
			}
		}
		
		
		/// <summary>
		/// This category 1 request sends no count, and its tag object carries the same number as
		/// the category.
		/// </summary>
		private void sendRandomBoxResultPacket_list(string name) {			
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			RandomBoxResultPacket packet = new RandomBoxResultPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setCategory(1);
			packet.setName(name);
			packet.setTagObject(1);
			JalvalioManager.Instance().addRequest(packet);
		}
		
		/// <summary>
		/// Category 0 is the only variant that sets a count, which is 1 or 10 from the main page
		/// buttons. Its tag object 0 matches the category.
		/// </summary>
		private void sendRandomBoxResultPacket(string name, int count) {			
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			RandomBoxResultPacket packet = new RandomBoxResultPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setCategory(0);
			packet.setName(name);
			packet.setCount(count);
			packet.setTagObject(0);
			JalvalioManager.Instance().addRequest(packet);
		}
		/// <summary>
		/// This category 2 request also sends no count, and its tag object 2 matches the category.
		/// </summary>
		private void sendRandomBoxResultPacket_init(string name) {			
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			RandomBoxResultPacket packet = new RandomBoxResultPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setCategory(2);
			packet.setName(name);
			packet.setTagObject(2);
			JalvalioManager.Instance().addRequest(packet);
		}
		
		private void sendRandomBoxInfoPacket() {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			RandomBoxInfoPacket packet = new RandomBoxInfoPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			// The box list is requested with category 0.
			packet.setCategory(0);			
			JalvalioManager.Instance().addRequest(packet);
		} 
	}
}
