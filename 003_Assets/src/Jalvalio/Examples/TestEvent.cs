/*
 * Lists event entries by category and reports a visit to one of them. Init requests category 0,
 * and the three category buttons request 0, 1 or 2 through sendEventInfosPacket. onCallbackResult
 * stores each reply in TEMPPACKET and picks the page: the main page for an eventinfos reply, which
 * draws one row per entry, and the result page for an eventresult reply. Clicking an entry's URL
 * opens it and sends an EventResultPacket for that index. Pages change only when a reply arrives,
 * so a failed login check keeps the current page.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestEvent : TestBase
	{
		public TestEvent()  {
		}
	
		static Dictionary<string, int> mc = new Dictionary<string, int>()   {
			{"eventinfos",1},
			{"eventresult",2},
		};
		
		public override void Init (string authid, string authseq)
		{
	        base.Init(authid, authseq);
 			// Until this reply arrives TEMPPACKET is null, and only the buttons are drawn.
 			sendEventInfosPacket(0);			
		}
		
		//-----GUI--------------------------------------		
		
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
				if(TEMPPACKET.getElementName().Equals("eventresult"))
				{
									
					EventResultPacket packet = (EventResultPacket)TEMPPACKET;
						
					Test.Instance().OnGUI_NETINFO(packet);
					
					// scrollVector is shared with the main page's list, so the scroll offset
					// carries over between the two lists.
					scrollVector = GUILayout.BeginScrollView(scrollVector);
					for(int i = 0; i < packet.getItemCount() ; i ++)
					{
						EventResultPacket.EventResult result = packet.getResult(i);
						GUILayout.BeginHorizontal(GUI.skin.box);
						GUILayout.Label(Util.parseString(result.getIdx()));	
						GUILayout.Label(Util.parseString(result.getMessage()));	
						GUILayout.Label(result.ToString());	
						GUILayout.EndHorizontal();						
								
					}	
					GUILayout.EndScrollView();				
				}
			}			
			GUILayout.EndVertical();
			if(GUILayout.Button("BACK")) {						
				// BACK does not set PAGE itself; it requests category 0 again, and the eventinfos
				// reply switches back to the main page.
				sendEventInfosPacket(0);
			}	
		}
		
		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			
			if(TEMPPACKET != null)
			{
				if(TEMPPACKET.getElementName().Equals("eventinfos"))
				{
					EventInfosPacket packet = (EventInfosPacket)TEMPPACKET;
					Test.Instance().OnGUI_NETINFO(packet);
					
					scrollVector = GUILayout.BeginScrollView(scrollVector);
					for(int i = 0; i < packet.getItemCount() ; i ++)	
					{
						EventInfosPacket.EventInfo info = packet.getEvent(i);
						GUILayout.BeginHorizontal(GUI.skin.box);
						GUILayout.Label(Util.parseString(info.getIdx()));	
						GUILayout.Label(info.getTitle());	
						if(GUILayout.Button(info.getPageurl())) {
							Application.OpenURL(info.getPageurl());
							// The URL opens even when the auth check inside sendEventResultPacket
							// stops the report.
							sendEventResultPacket(info.getIdx());
						}	
						
						GUILayout.EndHorizontal();						
					}	
					GUILayout.EndScrollView();
				}
			}
			
			GUILayout.EndVertical();

			if(GUILayout.Button("공지사항")){	
				sendEventInfosPacket(0);
			}	
			if(GUILayout.Button("이벤트")){	
				sendEventInfosPacket(1);			
			}	
			
			if(GUILayout.Button("인게임 이벤트")){	
				sendEventInfosPacket(2);			
			}	
			
			
			
			if(GUILayout.Button("BACK")) {Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;}	
		}
		
		public override void onCallbackResult(BasePacket packet)
		{	
			base.onCallbackResult(packet);
		 	if ( Util.isNullOrEmpty(mPacket) ) { return; }
	        switch(mPacket){
			case "eventinfos":
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;			
			case "eventresult":
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_RESULT;
				break;					
			default:
				break;
			}
		}
		
		private void sendEventResultPacket(int idx)
		{
			if ( string.IsNullOrEmpty(mAuthID) )
			{
				mResult = "NEED LOGIN"; 
				return;
			}
			
			EventResultPacket packet = new EventResultPacket();
			packet.setmCallbackResult(onCallbackResult);
			packet.setAuthId(mAuthID);	
			// The result request always uses category 2, whichever list the entry came from.
			packet.setCategory(2);
			packet.setEventIdx(idx);
			
			JalvalioManager.Instance().addRequest(packet);				
		}
		
		private void sendEventInfosPacket(int category)
		{	
			if ( string.IsNullOrEmpty(mAuthID) )
			{
				mResult = "NEED LOGIN"; 
				return;
			}
			
			EventInfosPacket packet = new EventInfosPacket();
			packet.setmCallbackResult(onCallbackResult);
			packet.setAuthId(mAuthID);	
			packet.setCategory(category);
			// The tag repeats the category in string form.
			packet.setTag(Util.parseString(category));
			
			JalvalioManager.Instance().addRequest(packet);		
		}
		
		
	}
}
