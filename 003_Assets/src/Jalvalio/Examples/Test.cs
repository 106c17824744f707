/*
 * Drives a Unity test screen for the Jalvalio client. OnGUI picks a drawing method from mPage, and
 * the title page lets the user edit the server and login settings held in a Config. Each request
 * button first pushes those settings into JalvalioConfig, then builds a packet whose callback is
 * onCallbackResultTitle and hands it to JalvalioManager. That callback moves mPage to a result
 * page, or after a login it chains a user-info request. The page chosen before login travels in
 * each packet's tag object and decides which sample, TestJalvalio or TestJalvalioEx, receives the
 * auth ID and sequence.
 */
using System;
using System.Collections.Generic;
using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Packet;
using Jalvalio.Utils;
using UnityEngine;

namespace Jalvalio.Examples
{
	/// <summary>
	/// Default connection and login values that the title page's text fields edit in place; the
	/// port is kept as text and converted only in SetConfig.
	/// </summary>
	public class Config
	{
		public String port = "8080";
		public String ip = "192.168.2.2";
		public String gameid = "201300107";
		public String loginid = "1234567891";
	}
	
	public class Test : MonoBehaviour
	{
		private Config mConfig;
		/// <summary>
		/// Last server-version or game-info reply, kept so the result pages can redraw it on every
		/// OnGUI pass.
		/// </summary>
		private BasePacket mTempPacket;
		/// <summary>
		/// Auth ID from the login reply; sendUserInfoPacket sends nothing while this is null or
		/// empty.
		/// </summary>
		private String mAuthID;
		private String mAuthSeq;
		
		public TestJalvalio mTestJalvalio;
		public TestJalvalioEx mTestJalvalioEx;
		
		public enum TEST_PAGE
		{
			PAGE_START,
			PAGE_LOAD,
			PAGE_TITLE_MAIN,
			PAGE_TITLE_DEVICE,
			PAGE_TITLE_SERVERINFO,
			PAGE_TITLE_GAMEINFO,
			PAGE_JALVALIO_MAIN,
			PAGE_AUNPEX_MAIN,
			PAGE_END
		}
		
		private static Test _Instance = null;
		/// <summary>
		/// Current screen; OnGUI and Update both switch on it, and the callbacks and BACK buttons
		/// change it.
		/// </summary>
		private TEST_PAGE mPage = TEST_PAGE.PAGE_TITLE_MAIN;
		private static Dictionary<String, int> lv;
		
		public TEST_PAGE PAGE {
			get { return this.mPage;} 
			set { this.mPage = value;}
		}
		
		/// <summary>
		/// Finds the scene's Test component on the first call and caches it. If none exists, it
		/// logs and returns null, and the search runs again on the next call.
		/// </summary>
		public static Test Instance()
		{
			if(_Instance == null) {
				_Instance = FindObjectOfType(typeof(Test)) as Test;
				if (_Instance == null) {
					Log.e("Test", "Instance null");
				}
			}
			return _Instance;
		}

		// 초기 데이타 설정
		void Start()
		{
			this.mConfig = new Config();
			this.mTestJalvalio = new TestJalvalio();
			this.mTestJalvalioEx = new TestJalvalioEx();
		}
		
		// 사용자 데이터를 설정한다
		private GameUser getUserMyData()
		{
			GameUser user = new GameUser();
			
			user.LoginID = "3123456789";
			user.NickName = "테스터";
			user.ImgUrl = "http://images.example/portrait/sample-user.jpg";
			user.Level = 12;
			
			return user;

		}
		
		/// <summary>
		/// Only the Ex sample gets per-frame updates, and only while its page is shown.
		/// </summary>
		void Update() { 
			switch (mPage) { 
			case TEST_PAGE.PAGE_AUNPEX_MAIN: 
				this.mTestJalvalioEx.Update();
				break;
			}
		}
		
		// 설정 정보 설정
		void SetConfig(Config config)
		{
		
			// Called before every request so that values edited in the text fields take effect for
			// that request.
			JalvalioConfig.setDebug(true);
			JalvalioConfig.setDefaultSecretLevel(0);
			JalvalioConfig.setServerHost(config.ip);
			// Port text that is not a whole number, including empty text, makes Convert.ToInt32
			// throw, so the button's request is never queued.
			JalvalioConfig.setServerPort(Convert.ToInt32(config.port));
		}
		
		void OnGUI_TITLE()
		{
										
			GUILayout.BeginVertical(GUI.skin.box);
			
			GUILayout.BeginHorizontal(GUI.skin.box);
			
			GUILayout.Label("PORT");
			// TextField returns the edited text on each pass, so assigning it back is what keeps
			// typed changes.
			mConfig.port = GUILayout.TextField(mConfig.port);
			
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal(GUI.skin.box);
			
			GUILayout.Label("IP");
			mConfig.ip = GUILayout.TextField(mConfig.ip);
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal(GUI.skin.box);
			
			GUILayout.Label("GAMEID");
			mConfig.gameid = GUILayout.TextField(mConfig.gameid);

			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal(GUI.skin.box);
			
			GUILayout.Label("LOGINID");
			mConfig.loginid = GUILayout.TextField(mConfig.loginid);
		
			GUILayout.EndHorizontal();
			
			GUILayout.EndVertical();
			
			// * 서버 버전 정보 가져오기
			if(GUILayout.Button("SERVER INFO")) {
				SetConfig(mConfig);
				
				// 서버 버전 정보를 요청하는 패킷을 전송한다
				sendServerVersionPacket();
			}
			
			// * 게임 정보 가져오기
			if(GUILayout.Button("GAME INFO")) {
				
				SetConfig(mConfig);
				
				// 게임 정보를 요청하는 패킷을 전송한다
				sendGameInfoPacket(mConfig.gameid);
				
			}
			
			if(GUILayout.Button("Jalvalio Sample")) {
				SetConfig(mConfig);
				// The target page is passed along so the callback knows which sample to open once
				// login and user info both succeed.
				sendLoginPacket(TEST_PAGE.PAGE_JALVALIO_MAIN);
			}
			if(GUILayout.Button("JalvalioEx Sample")) {
				SetConfig(mConfig);
				sendLoginPacket(TEST_PAGE.PAGE_AUNPEX_MAIN);
			}
			
			// * 단말 정보 보기
			if(GUILayout.Button("DEVICE INFO")) {
				mPage = TEST_PAGE.PAGE_TITLE_DEVICE;
			}
		}
		
		
		void OnGUI_DEVICE()
		{
			// 자신의 단말 시스템 정보를 출력한다
			viewSystemInfo();
			
			if(GUILayout.Button("BACK")) {
				mPage = TEST_PAGE.PAGE_TITLE_MAIN;
			}
		}
		
		public void OnGUI_NETINFO(BasePacket packet)
		{
			// 패킷이름
			GUILayout.BeginHorizontal(GUI.skin.box);
			
			GUILayout.Label("PACKET: ");
			GUILayout.Label(packet.getElementName());
			
			GUILayout.EndHorizontal();
			
			// 에러정보
			GUILayout.BeginHorizontal(GUI.skin.box);
			
			GUILayout.Label("ERROR: ");
			GUILayout.Label(Util.parseString(packet.getError()));
			
			GUILayout.EndHorizontal();
			
			// 시간정보
			GUILayout.BeginHorizontal(GUI.skin.box);
			
			GUILayout.Label("TIME: ");
			GUILayout.Label(packet.getTime());
			
			GUILayout.EndHorizontal();
		}
		
		// 서버정보를 보여준다
		void OnGUI_TITLE_SERVERINFO()
		{
			GUILayout.BeginVertical(GUI.skin.box);
					
			// The element name is checked before the cast, so when the stored packet is missing or
			// of another kind, only the BACK button is drawn.
			if(mTempPacket != null && mTempPacket.getElementName().Equals("serverversion")){
				ServerVersionPacket pkt =  (ServerVersionPacket)mTempPacket;
				
				// 네트워크 정보
				OnGUI_NETINFO(pkt);
				
				// 서버정보
				GUILayout.BeginHorizontal(GUI.skin.box);
				
				GUILayout.Label("SERVER IP: ");
				GUILayout.Label(pkt.getIp());
				
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal(GUI.skin.box);
				
				GUILayout.Label("SERVER VERSION: ");
				GUILayout.Label(pkt.getVersion());
				
				GUILayout.EndHorizontal();
			}
			
			GUILayout.EndVertical();	
			
			if(GUILayout.Button("BACK")) {
				mPage = TEST_PAGE.PAGE_TITLE_MAIN;
			}
		}
		
		// 게임정보를 보여준다
		void OnGUI_TITLE_GAMEINFO()
		{
			GUILayout.BeginVertical(GUI.skin.box);
					
			// Same guard as the server-info page: a stored serverversion reply is not cast here.
			if(mTempPacket != null && mTempPacket.getElementName().Equals("gameinfo")){
				GameInfoPacket pkt =  (GameInfoPacket)mTempPacket;
				
				// 네트워크 정보
				OnGUI_NETINFO(pkt);
				
				// 게임정보
				GUILayout.BeginHorizontal(GUI.skin.box);
				
				GUILayout.Label("GAME VER: ");
				GUILayout.Label(Util.parseString(pkt.getGameVer()));
				
				GUILayout.EndHorizontal();
				
				GUILayout.BeginHorizontal(GUI.skin.box);
				
				GUILayout.Label("DOWN URL: ");
				GUILayout.Label(pkt.getDownUrl());
				
				GUILayout.EndHorizontal();
			}
			
			GUILayout.EndVertical();	
			
			if(GUILayout.Button("BACK")) {
				mPage = TEST_PAGE.PAGE_TITLE_MAIN;
			}
		}
		
		
		void OnGUI()
		{
			switch(mPage)
			{
				case TEST_PAGE.PAGE_TITLE_MAIN:
					OnGUI_TITLE();
					break;
				
				case TEST_PAGE.PAGE_TITLE_DEVICE:
					OnGUI_DEVICE();
					break;
				
				case TEST_PAGE.PAGE_TITLE_SERVERINFO:
					OnGUI_TITLE_SERVERINFO();
					break;
				
				case TEST_PAGE.PAGE_TITLE_GAMEINFO:
					OnGUI_TITLE_GAMEINFO();
					break;
				case TEST_PAGE.PAGE_JALVALIO_MAIN:
					this.mTestJalvalio.OnGUI();
					break;
				case TEST_PAGE.PAGE_AUNPEX_MAIN:
					this.mTestJalvalioEx.OnGUI();
					break;
			}
		
		}
		
		// 자신의 단말 시스템 정보를 출력한다
		private void viewSystemInfo()
		{
			
			GUILayout.BeginVertical(GUI.skin.textArea);
								
			GUILayout.Label("SYSTEMINFO:" , GUI.skin.label);
			GUILayout.Label(SystemInfo.deviceModel, GUI.skin.label);
			GUILayout.Label(SystemInfo.deviceName, GUI.skin.label);
			GUILayout.Label(SystemInfo.deviceUniqueIdentifier, GUI.skin.label);
			GUILayout.Label(SystemInfo.deviceType.ToString(), GUI.skin.label);
			GUILayout.Label(SystemInfo.operatingSystem, GUI.skin.label);
			GUILayout.Label(Application.platform.ToString(), GUI.skin.label);
			GUILayout.Label(Application.unityVersion, GUI.skin.label);
			GUILayout.Label(Application.systemLanguage.ToString(), GUI.skin.label);
				
			GUILayout.EndVertical();

		}
		
		// 타이틀캘백 함수
		public void onCallbackResultTitle(BasePacket packet)
		{	
			
			// Any non-zero error code is logged and handling stops. A failed logout still returns
			// to the title page; other failures leave the page unchanged.
			if (packet.getError() != 0) {
				
				if(packet.getElementName().Equals("logout")) {
					mPage = TEST_PAGE.PAGE_TITLE_MAIN;
				}
				
				Log.d("CALLBACK ERROR", Util.parseString(packet.getError()));
				return;
			}
			
			switch(packet.getElementName()) {
				
				case "serverversion" :				
					mTempPacket = packet;
					mPage = TEST_PAGE.PAGE_TITLE_SERVERINFO;
						
				break;
				
				case "gameinfo" :
					mTempPacket = packet;
					mPage = TEST_PAGE.PAGE_TITLE_GAMEINFO;
						
				break;
				
			case "login":
	
				LoginPacket loginpacket = (LoginPacket)packet;
				
				// Stored before the user-info request, which reads this field and skips sending
				// when it is empty.
				mAuthID = loginpacket.getAuthID();
				
				// The tag set in sendLoginPacket is read back and passed on, carrying the chosen
				// page into the user-info packet.
				sendUserInfoPacket((TEST_PAGE)(int)packet.getTagObject());
																

				break;

			case "logout":
					mPage = TEST_PAGE.PAGE_TITLE_MAIN;
				break;
			case "userinfo":

			UserInfoPacket userinfopacket = (UserInfoPacket)packet;
			
			mAuthSeq = userinfopacket.getAuthSeq();

			// The page changes only here, after both replies. For example, the JalvalioEx button
			// leads to PAGE_AUNPEX_MAIN, which makes Update start forwarding frames to
			// mTestJalvalioEx.
			mPage = (TEST_PAGE)(int)packet.getTagObject();

			if (mPage == TEST_PAGE.PAGE_JALVALIO_MAIN){
				this.mTestJalvalio.Init(mAuthID, mAuthSeq);
			}
			else if (mPage == TEST_PAGE.PAGE_AUNPEX_MAIN){
				this.mTestJalvalioEx.Init(mAuthID, mAuthSeq);
			}

				break;
			}
		}	
		
		// 서버버전 정보 요청을 서버에 요청한다
		private void sendServerVersionPacket()
		{
			ServerVersionPacket pkt = new ServerVersionPacket();
					
			// The reply arrives through onCallbackResultTitle, which stores this packet in
			// mTempPacket and shows the server-info page.
			pkt.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResultTitle));
			JalvalioManager.Instance().addRequest(pkt);
				
		}
				
		// 게임 정보 요청을 서버에 요청한다
		private void sendGameInfoPacket(String gameid)
		{
			GameInfoPacket pkt = new GameInfoPacket();
					
			// Same callback as the other requests; the gameinfo branch stores the reply and
			// switches to the game-info page.
			pkt.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResultTitle));
			
			pkt.setGameID(gameid);
			pkt.setMarketID(1);
			pkt.setAppID("com.example.unity3dtest");
				
			JalvalioManager.Instance().addRequest(pkt);
				
		}
		
		private void sendLoginPacket(TEST_PAGE page) {
				LoginPacket pkt = new LoginPacket();
				
				pkt.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResultTitle));
				
				
				
				pkt.setAuthtype(2);
				pkt.setLoginid(mConfig.loginid);
				pkt.setLoginps(mConfig.loginid);
				
				pkt.setGameid(mConfig.gameid);
				pkt.setGamever(1);
				
				pkt.setMarketID(1);
				pkt.setAppID("com.example.unity3dtest");
				
				// The enum value stored here is cast back through int in the login branch of
				// onCallbackResultTitle.
				pkt.setTagObject(page);
				
				JalvalioManager.Instance().addRequest(pkt);
			
		}
		
		private void sendUserInfoPacket(TEST_PAGE page) {
			
			
			// Without an auth ID no request is sent, so no userinfo reply arrives and the page
			// stays on the title screen.
			if (String.IsNullOrEmpty(this.mAuthID)) { return; }
			
			
			
				
				UserInfoPacket pkt = new UserInfoPacket();
				
				pkt.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResultTitle));
				
				pkt.setAuthId(this.mAuthID);
				
				// Forwards the page chosen at login so the userinfo branch can set mPage and call
				// the matching sample's Init.
				pkt.setTagObject(page);
				
				JalvalioManager.Instance().addRequest(pkt);
			
		}
		
	}
}
