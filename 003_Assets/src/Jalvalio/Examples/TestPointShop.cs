/*
 * Runs a Unity immediate-mode GUI test screen that lists point-shop entries and sends a purchase
 * request for the entry the user picks. Init queues the list request. Each response comes back
 * through onCallbackResult, which stores the packet in TEMPPACKET and sets PAGE. OnGUI then draws
 * the page that PAGE names. The result page's BACK button queues a new list request, so the main
 * page is only shown again after a fresh list response arrives. Both send methods need mAuthID;
 * without it they only set mResult and queue nothing.
 */
using UnityEngine;
using System;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestPointShop : TestBase
	{
		public TestPointShop()
		{
		}
		
		
		public override void Init(string authid, string authseq) {
			base.Init(authid, authseq);
			
			sendPointShopInfoPacket();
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
			// The element-name check guards the cast below. If TEMPPACKET holds some other packet,
			// or none, only the empty box and the BACK button are drawn.
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("pointshopresult")) {
				PointShopResultPacket packet = (PointShopResultPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
				GUILayout.Label("변경 ITEMS ");
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				// Each changed item is shown through its ToString text. A count of zero leaves the
				// scroll view empty.
				for(int i = 0 ; i < packet.getItemCount() ; i++) {
					BaseItem item = packet.getResult(i);
					GUILayout.Label(item.ToString());
				}
				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();
			if(GUILayout.Button("BACK")) {
				sendPointShopInfoPacket();
			}
		}
		
		public void OnGUI_MAIN() {
			GUILayout.BeginVertical(GUI.skin.box);
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("pointshopinfo")) {
				PointShopInfoPacket packet = (PointShopInfoPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
				GUILayout.Label("ID / TYPE / NAME ");
				GUILayout.Label("PRICE / SALE ");
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				for(int i = 0 ; i < packet.getItemCount() ; i++) {
					PointShopInfoPacket.PointShop shop = packet.getPointShop(i);
					GUILayout.Label(shop.getId() + "/" + shop.getType() + "/" + shop.getName());
					GUILayout.Label(shop.getPrice() + "/" + shop.getSaleprice());
					// GUILayout.Button returns true only in the frame its row's button is clicked,
					// so only that row's id is sent. The purchase response then switches PAGE to
					// the result page.
					if(GUILayout.Button("구매")) {
						sendPointShopResultPacket(shop.getId());
					}
				}
				
				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();
			// Leaving the shop sets SUBPAGE on the shared TestJalvalio instance instead of
			// changing PAGE here.
			if(GUILayout.Button("BACK")) {
				Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
			}
		}
		
		public override void onCallbackResult(BasePacket packet) {
			base.onCallbackResult(packet);
			// mPacket is read after base.onCallbackResult has run. A null or empty value leaves
			// TEMPPACKET and PAGE as they were.
			if(Util.isNullOrEmpty(mPacket)) {
				return;
			}
			
			switch(mPacket) {
			case "pointshopinfo":
			{
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;
			}	
			case "pointshopresult" :
			{
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_RESULT;
				break;
			}
			default:
				break;
			}
		}
		
		
		private void sendPointShopResultPacket(int pointshopid) {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			PointShopResultPacket packet = new PointShopResultPacket();
			// The response is routed back to this object's onCallbackResult, which is the only
			// place in this class that changes TEMPPACKET and PAGE.
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setPointShopId(pointshopid);
			JalvalioManager.Instance().addRequest(packet);
		}
		
		private void sendPointShopInfoPacket() {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			PointShopInfoPacket packet = new PointShopInfoPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setCategory(0);			
			JalvalioManager.Instance().addRequest(packet);
		} 
	}
}
