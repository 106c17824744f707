/*
 * Fills a UserFriendManager with sample users and lists what it holds. GameUser adds a level to
 * BaseUser. Init sets an empty GameUser as the user's own info, adds the three users from
 * getUserFriendList, then calls Sync with the auth id and onUserFriendManageResult, which logs the
 * error code and step it receives. OnGUI_MAIN reads getFriends on each pass and prints one line
 * per entry.
 */
using UnityEngine;
using System.Collections;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Utils;
using Jalvalio.Packet;
using JalvalioEx.User;

namespace Jalvalio.Examples
{
	public class GameUser : BaseUser
	{
		int mLevel;
		public GameUser(){}
		public int Level {get { return mLevel; } set { mLevel = value; }}
	}	
		
	public class TestFriendManager : TestBase
	{
		UserFriendManager mUserFriendManager;
		
		public TestFriendManager()  {
		}
		
		/// <summary>
		/// Builds three fixed GameUser entries, two at level 10 and one at 11, in the order they
		/// are added to the manager.
		/// </summary>
		private ArrayList getUserFriendList()
		{
			ArrayList list = new ArrayList(); 
			
			GameUser user = new GameUser();
			user.LoginID = "1123456789";
			user.NickName = "하늘";
			user.ImgUrl = "http://images.example/portrait/sample-1.jpg";			
			user.Level = 10;
			list.Add(user);

			user = new GameUser();
			user.LoginID = "BBBBCCDDEEGG";
			user.NickName = "바다";
			user.ImgUrl = "http://images.example/portrait/sample-2.jpg";
			user.Level = 10;
			list.Add(user);

			user = new GameUser();
			user.LoginID = "2123456789";
			user.NickName = "구름";
			user.ImgUrl = "http://images.example/portrait/sample-3.jpg";
			user.Level = 11;
			list.Add(user);
			
			return list;		
		}
		
		
		public void onUserFriendManageResult(int error, UserFriendManager.STEP step)
		{
			Log.d("onUserFriendManageResult", string.Format("ERROR:{0}, STEP:{1}",error, step.ToString()));
		}
		
		public override void Init(string authid, string authseq)
		{
	        base.Init(authid, authseq);
			mUserFriendManager = new UserFriendManager();
			
			mUserFriendManager.setMyInfo(new GameUser());
			ArrayList testList = getUserFriendList();
			for(int i = 0;i < testList.Count; i ++)
			{
				// Entries are stored in the ArrayList as object, so each one is cast back to
				// BaseUser.
				mUserFriendManager.AddFriend((BaseUser)testList[i]);
			}		
			
			
			// Sync is called only after every sample friend has been added.
			mUserFriendManager.Sync(authid, onUserFriendManageResult);
 		}
		
		public override void Update()
		{
			base.Update();
		}
		
		//-----GUI--------------------------------------		
		
		public override void OnGUI()
		{
			switch(PAGE)
			{
			case PAGE_BASE.PAGE_MAIN :	OnGUI_MAIN();		break;
			}
		}
		
		public void OnGUI_MAIN()
		{
			GUILayout.BeginVertical(GUI.skin.box);
			
			if(mUserFriendManager != null)
			{
				// The list is read again on every GUI event, not cached, so the display follows
				// whatever the manager returns at that moment.
				ArrayList uList = mUserFriendManager.getFriends();
			
				GUILayout.Label("AUTHSEQ / LOGINID / NAME");
				
				scrollVector = GUILayout.BeginScrollView(scrollVector);
				for(int i = 0; i < uList.Count ; i ++)
				{
					BaseUser u = (BaseUser)uList[i];
					GUILayout.Label( u .AuthSeq + "/" + u.LoginID + "/" + u.NickName);	
				}	
				GUILayout.EndScrollView();		
			}			
			GUILayout.EndVertical();
			
			if(GUILayout.Button("BACK")) {Test.Instance().mTestJalvalioEx.SUBPAGE = TestJalvalioEx.PAGE_SUB.PAGE_AUNPEX_MAIN;}	
		}
		
		public override void onCallbackResult(BasePacket packet)
		{	
			base.onCallbackResult(packet);
		}		
	}
}
