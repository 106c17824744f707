/*
 * Runs a Unity GUI test screen for the shop: it lists items and sends a purchase result for the
 * item chosen. Init queues the list request with category 1 and value 1. onCallbackResult stores
 * list responses for the main page and purchase responses for the result page. OnGUI draws the
 * page that PAGE names. The result page's BACK button requests the list again. Each send method
 * needs mAuthID and otherwise only sets mResult to NEED LOGIN.
 */
using UnityEngine;
using System;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestShop : TestBase
	{
		public TestShop()
		{
		}
		
		
		
		public override void Init(string authid, string authseq) {
			base.Init(authid, authseq);
			
			sendShopInfosPacket();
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
			// Only a purchase response is drawn here. It shows the packet's result code and then
			// every changed item through ToString.
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("shopresult")) {
				ShopResultPacket packet = (ShopResultPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
				GUILayout.BeginHorizontal(GUI.skin.box);
				GUILayout.Label("결재코드: ");
				GUILayout.Label(packet.getResult());
				GUILayout.EndHorizontal();
				GUILayout.Label("변경 ITEMS ");
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				for(int i = 0 ; i < packet.getItemCount() ; i++) {
					BaseItem item = packet.getResult(i);
					GUILayout.Label(item.ToString());
				}
				GUILayout.EndScrollView();
			}
			GUILayout.EndVertical();
			if(GUILayout.Button("BACK")) {
				// BACK re-requests the list, and the main page returns once that response is
				// stored.
				sendShopInfosPacket();
			}
		}
		
		public void OnGUI_MAIN() {
			GUILayout.BeginVertical(GUI.skin.box);
			// The cast below is made only when the stored packet is a list response; otherwise
			// only the box and BACK are drawn.
			if(TEMPPACKET != null && TEMPPACKET.getElementName().Equals("shopinfos")) {
				ShopInfosPacket packet = (ShopInfosPacket) TEMPPACKET;
				Test.Instance().OnGUI_NETINFO(packet);
				GUILayout.Label("IDX / TYPE / NAME ");
				GUILayout.Label("CODE / PRICE ");
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				for(int i = 0 ; i < packet.getItemCount() ; i++) {
					ShopInfosPacket.Shop shop = packet.getResult(i);
					GUILayout.Label(shop.getIdx() + "/" + shop.getName());
					GUILayout.Label(shop.getCode() + "/" + shop.getPrice());
					if(GUILayout.Button("구매")) {
						string result = string.Format("{0}-{1}-{2}", AUTHSEQ, DateTime.Now.ToFileTimeUtc(), UnityEngine.Random.Range(0, 100000000));;
						sendShopResultPacket(shop.getCode(), result);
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
			// A null or empty mPacket leaves the stored packet and page unchanged.
			if(Util.isNullOrEmpty(mPacket)) {
				return;
			}
			
			switch(mPacket) {
			case "shopinfos":
			{
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;
			}	
			case "shopresult" :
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
		/// The shop code and the generated result string are sent together with the auth id, and
		/// the response switches to the result page.
		/// </summary>
		private void sendShopResultPacket(string code, string result) {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			ShopResultPacket packet = new ShopResultPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setCode(code);
			packet.setResult(result);
			JalvalioManager.Instance().addRequest(packet);
		}
		
		private void sendShopInfosPacket() {
			if(string.IsNullOrEmpty(mAuthID)) {
				mResult = "NEED LOGIN";
				return;
			}
			
			ShopInfosPacket packet = new ShopInfosPacket();
			packet.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
			packet.setAuthId(mAuthID);
			packet.setCategory(1);
			packet.setValue(1);
			JalvalioManager.Instance().addRequest(packet);
		} 
	}
}
