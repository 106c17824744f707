/*
 * Draws a two-page form that sends a categorized message with an email and a phone number, then
 * shows the reply. SEND checks the four fields and calls sendCSDataPacket, which queues a
 * CSDataPacket on JalvalioManager with onCallbackResult as its callback. A "csdata" reply is
 * stored in TEMPPACKET and switches PAGE, and OnGUI draws the page that PAGE selects on each GUI
 * event. Init must run first, because it sets the auth values the send step checks.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Utils;
using Jalvalio.Packet;

namespace Jalvalio.Examples
{
	public class TestCS : TestBase
	{
		private string strCategory;
		private string strEmail;
		private string strPhone;
		private string strContx;
		
		/// <summary>
		/// Starting at 0 makes the first toggle draw as selected, so the first OnGUI_MAIN pass also
		/// fills strCategory.
		/// </summary>
		private int nCategory = 0;
		public TestCS()  {
		}
	
		static Dictionary<string, int> ma = new Dictionary<string, int>()   {
			{"csdata",1}, };
		
		public override void Init (string authid, string authseq)
		{
			base.Init(authid, authseq);	
			this.strEmail = string.Empty;
			this.strPhone = string.Empty;
			this.strContx = string.Empty;
		}

		public override void OnGUI()
		{
			switch(PAGE)
			{
			case PAGE_BASE.PAGE_MAIN :	OnGUI_MAIN();		break;
			case PAGE_BASE.PAGE_RESULT :	OnGUI_RESULT();		break;
			}
		}
		
		public void OnGUI_RESULT()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			if(TEMPPACKET != null)
			{
				if(TEMPPACKET.getElementName().Equals("csdata"))
				{
					CSDataPacket packet = (CSDataPacket)TEMPPACKET;
					Test.Instance().OnGUI_NETINFO(packet);
				}
			}			
			GUILayout.EndVertical();
			
			// Returns to the form without clearing it, so the entered values stay in place.
			if(GUILayout.Button("BACK")) {PAGE = PAGE_BASE.PAGE_MAIN;}	
		}
		

		public bool category(int val)
		{
			return (nCategory == val) ? true : false;
		}
		
		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);

			GUILayout.BeginHorizontal(GUI.skin.box);	
			
			// Each toggle returns true while it is drawn selected, so the selected toggle rewrites
			// strCategory on every pass. Clicking the second toggle while nCategory is 0 makes the
			// first and second both return true in that event; they run in order, so nCategory
			// ends at 1. Clicking the selected toggle returns false once but leaves nCategory
			// unchanged, so a choice cannot be cleared.
			if (GUILayout.Toggle (category(0), "버그")) 
			{
				strCategory = "버그";
				nCategory = 0;
			}
			if (GUILayout.Toggle (category(1), "결제"))
			{
				strCategory = "결제";
				nCategory = 1;
			}
			if (GUILayout.Toggle (category(2), "기타"))
			{
				strCategory = "기타";
				nCategory = 2;
			}
			
			GUILayout.EndHorizontal();
						
			GUILayout.BeginHorizontal(GUI.skin.box);	
			GUILayout.Label("EMAIL: ");
			strEmail = GUILayout.TextField(strEmail);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(GUI.skin.box);	
			GUILayout.Label("PHONE: ");
			strPhone = GUILayout.TextField(strPhone);
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal(GUI.skin.box);	
			GUILayout.Label("Content: ");
			strContx = GUILayout.TextField(strContx);
			GUILayout.EndHorizontal();
			
			GUILayout.EndVertical();
			
			
			if(GUILayout.Button("SEND"))
			{
				// Any empty field ends the click silently, with nothing sent and no message set.
				if(Util.isNullOrEmpty(strCategory)){return;}
				if(Util.isNullOrEmpty(strContx)){return;}
				if(Util.isNullOrEmpty(strPhone)){return;}
				if(Util.isNullOrEmpty(strEmail)){return;}

				sendCSDataPacket();
			}					
			if(GUILayout.Button("BACK")) {Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;}	
		}
		
		public override void onCallbackResult(BasePacket packet)
		{	
			base.onCallbackResult(packet);
		 	// An empty mPacket, or any name other than csdata, leaves the page unchanged.
		 	if ( Util.isNullOrEmpty(mPacket) ) { return; }
	        switch(mPacket){
			case "csdata":
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_RESULT;
				break;			
			default:
				break;
			}
		}
		
		private void sendCSDataPacket()
		{
			// Without an auth id no request is built, and the message goes to mResult instead.
			if ( string.IsNullOrEmpty(mAuthID) )
			{
				mResult = "NEED LOGIN"; 
				return;
			}
			CSDataPacket packet = new CSDataPacket();
			packet.setmCallbackResult(onCallbackResult);
			packet.setAuthId(mAuthID);	
			packet.setCategory(strCategory);
			packet.setContent(strContx);
			packet.setEmail(strEmail);
			packet.setPhone(strPhone);
			
			// The reply arrives later through onCallbackResult.
			JalvalioManager.Instance().addRequest(packet);	
		}	
	}
}
