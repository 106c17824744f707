/*
 * Shows the current friend list and adds a friend by login id. Init requests the list. A
 * userfriendsinfo reply is stored in TEMPPACKET and shown on the main page, one row per friend.
 * ADD opens the data page, whose SEND queues a UserFriendsDataPacket. Its reply does not change
 * the page but starts a new list request, and that second reply brings the screen back to the main
 * page with the updated list.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace Jalvalio.Examples
{
	public class TestFriend : TestBase
	{
		public TestFriend()  {
		}
	
		static Dictionary<string, int> me = new Dictionary<string, int>()   {
			{"userfriendsinfo",1},
			{"userfriendsdata",2}, 
			{"datareceive",3}, 
			{"http200",4}	
		};
		/// <summary>
		/// Holds the login id typed on the data page; ADD empties it before that page opens.
		/// </summary>
		string mLoginid;
		
		public override void Init (string authid, string authseq)
		{
			base.Init(authid, authseq);	
			sendUserFriendsInfoPacket();
		}
	
		
		public override void OnGUI()
		{
			switch(PAGE)
			{
			case PAGE_BASE.PAGE_MAIN :	OnGUI_MAIN();				break;
			case PAGE_BASE.PAGE_DATA :	OnGUI_DATA();				break;
			}
		}
		


	
			
		public void OnGUI_DATA()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			GUILayout.BeginHorizontal(GUI.skin.box);		
			GUILayout.Label("로그인ID: ");
			mLoginid = GUILayout.TextField(mLoginid);
			
			GUILayout.EndHorizontal();	
			GUILayout.EndVertical();
			
			
			if(GUILayout.Button("SEND"))
			{
				// An empty id stops the click from sending anything, and the page stays as it is.
				if(!Util.isNullOrEmpty(mLoginid))
				{	
					sendUserFriendsDataPacket(mLoginid);
				}		
			}
			
			if(GUILayout.Button("BACK"))
			{
				PAGE = PAGE_BASE.PAGE_MAIN;
			}		
		}
		
		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			
			if(TEMPPACKET != null)
			{
				if(TEMPPACKET.getElementName().Equals("userfriendsinfo"))
				{
					UserFriendsInfoPacket packet = (UserFriendsInfoPacket)TEMPPACKET;
					Test.Instance().OnGUI_NETINFO(packet);
					
					scrollVector = GUILayout.BeginScrollView(scrollVector);	
					for(int i = 0; i < packet.getItemCount() ; i ++)	
					{
						UserFriendsInfoPacket.UserFriend friend = packet.getUserFriend(i);
						GUILayout.BeginHorizontal(GUI.skin.box);	
						// The first column is the row position, not a value taken from the packet.
						GUILayout.Label(Util.parseString(i));					            
						GUILayout.Label(friend.getLoginid());
						GUILayout.Label(friend.getAuthseq());	
						GUILayout.EndHorizontal();	
					}	
					GUILayout.EndScrollView();
				}
				
			}

			GUILayout.EndVertical();
			
			if(GUILayout.Button("ADD"))
			{
				// Clearing here keeps the id from an earlier add out of the text field. In this
				// class the data page opens only through ADD, so the field's initial null is never
				// drawn.
				mLoginid = string.Empty;
				PAGE = PAGE_BASE.PAGE_DATA;
			}
			
			if(GUILayout.Button("BACK")) {
				Test.Instance().mTestJalvalio.SUBPAGE = TestJalvalio.PAGE_AANP.PAGE_JALVALIO_MAIN;
			}	
		}
		
		public override void onCallbackResult(BasePacket packet)
		{	
			base.onCallbackResult(packet);
		 	if ( Util.isNullOrEmpty(mPacket) ) { return; }
	        switch(mPacket){
			case "userfriendsinfo":
				TEMPPACKET = packet;
				PAGE = PAGE_BASE.PAGE_MAIN;
				break;			
			case "userfriendsdata":
				// This refresh is what takes the user from the data page back to the main page,
				// once the list reply arrives.
				sendUserFriendsInfoPacket();
				break;			
			default:
				break;
			}
		}
		
		// ACTION
		private void sendUserFriendsInfoPacket()
		{			
			if ( string.IsNullOrEmpty(AUTHID) )
			{
				mResult = "NEED LOGIN"; 
				return;
			}
			
			UserFriendsInfoPacket packet = new UserFriendsInfoPacket();
			packet.setmCallbackResult(onCallbackResult);
			packet.setAuthId(AUTHID);	
			packet.setCategory(0);
		
			JalvalioManager.Instance().addRequest(packet);			
		}
	
		// ACTION
		private void sendUserFriendsDataPacket(string loginid)
		{			
			if ( string.IsNullOrEmpty(AUTHID) )
			{
				mResult = "NEED LOGIN"; 
				return;
			}
						
			UserFriendsDataPacket packet = new UserFriendsDataPacket();
			packet.setmCallbackResult(onCallbackResult);
			packet.setAuthId(AUTHID);	
			packet.setCategory(0);			
			packet.addFriend(loginid);
			
			JalvalioManager.Instance().addRequest(packet);			
		}
	}
}
