/*
 * Switches the menu scene between full-screen pages by activating GameObjects in UIPages by name
 * and deactivating the rest, and manages the Photon connection around those switches. Start picks
 * the first page from state on the Zombie singleton. A return from a game goes to the single-zone
 * flow or the lobby by play mode; otherwise the lobby is shown after leaving any room. PageSelect
 * is the single switch point: it records the current page, logs an analytics event, disconnects
 * Photon for each handled page except the multi-zone one, and toggles pages. The multiplayer path
 * connects with Photon, and the join callbacks lead to the multi-zone page.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIPageMGR : MonoBehaviour 
{
    /// <summary>
    /// _curPage is the last page passed to PageSelect; _prePage receives its old value.
    /// </summary>
    PAGE _prePage;
    PAGE _curPage;

    /// <summary>
    /// Play buttons for single and multi zone, shown on every page switch and hidden only on the
    /// squad page.
    /// </summary>
    public GameObject _Btn_SingleZone;
    public GameObject _Btn_MultiZone;

	/// <summary>
	/// Pages are matched by GameObject name, so renaming one in the scene drops it from every case
	/// below and leaves it hidden by the default branches.
	/// </summary>
	public List<GameObject> UIPages;

	private static UIPageMGR _instance = null;
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and cached; if none exists, it logs and
	/// returns null, and it searches again on the next access.
	/// </summary>
	public static UIPageMGR instance
	{
		get {
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(UIPageMGR)) as UIPageMGR;
				if (_instance == null) {Debug.Log("Fail to get UIPageMGR instance");}
			}
			return _instance;
		}
			
	}

    void Start() {
        // Resets Time.timeScale to 1 so timed UI runs at normal speed when this scene starts.
        Time.timeScale = 1;

        foreach (GameObject uiPage in UIPages)
        {
            // Enabling and then disabling the multi-zone page lets its Awake and OnEnable run once
            // while it stays hidden.
            if (uiPage.name == "UI_MULTIZONE")
            {
                uiPage.SetActive(true);
                uiPage.SetActive(false);
            }
        }

        MonoSingleton<Zombie>.instance.ResetCurrentMissionInfo();
		MonoSingleton<FMOD_Manager>.instance.playBGM_Path_Find("event:/BGM/BGM");
		
		// _BackLobby marks a return from play; each handled mode clears it, while any other mode
		// leaves it set and selects no page here.
		if(MonoSingleton<Zombie>.instance._BackLobby) {
			E_PLAY_MODE _PlayMode = MonoSingleton<Zombie>.instance.GetPlayMode();
			
			if(_PlayMode == E_PLAY_MODE.E_PLAY_RANDOMMISSION) {
				MonoSingleton<Zombie>.instance._BackLobby = false;
				ChangeSingleZonePage();
			} else if(_PlayMode == E_PLAY_MODE.E_PLAY_SURVIVAL) {
				MonoSingleton<Zombie>.instance._BackLobby = false;
				ChangeLobbyPage();
			} else if(_PlayMode == E_PLAY_MODE.E_PLAY_MULTIPLAY) {
				MonoSingleton<Zombie>.instance._BackLobby = false;
				// Leaves any room and disconnects before the lobby is shown.
				DisconnectPhoton();
				ChangeLobbyPage();
			}
		} else {
			PageSelectMAIN();
		}
		
		// Play mode is cleared only after the page choice, since the branches above read it first.
		MonoSingleton<Zombie>.instance.SetPlayMode(E_PLAY_MODE.E_PLAY_NONE);

	}

	void OnDisable()
	{
		// Clearing the cache makes the next access search the scene again rather than reuse this
		// disabled manager.
		_instance = null;
	}

	/// <summary>
	/// Does nothing when not connected; leaves the room first when in one, then disconnects.
	/// </summary>
	void DisconnectPhoton() {
		if (PhotonNetwork.connected)
		{
			if(PhotonNetwork.room != null)
				PhotonNetwork.LeaveRoom();
			
			PhotonNetwork.Disconnect ();
			Debug.Log("Disconnect! photon server");
		}
	}
	
	/// <summary>
	/// Default entry page: clears the squad slot info on the object named _Team if it exists,
	/// leaves any Photon room, then shows the lobby.
	/// </summary>
	private void PageSelectMAIN() {
		// Reset Info
		GameObject _Team = GameObject.Find("_Team");
		if( _Team != null) {
			_Team.GetComponent<UILobby_squadSlot>().ResetInfo();
		}
		
		// Tells the room this player is leaving before leaving and disconnecting; a connection
		// outside a room is left alone here, and the lobby switch below disconnects it.
		if(PhotonNetwork.connected) {
			if(PhotonNetwork.room != null) {
				PhotonProtocol.instance.SendPhotonPlayerDisconnected();
				PhotonNetwork.LeaveRoom();
				PhotonNetwork.Disconnect();
			}
		}
		
		PageSelect(PAGE.P_LOBBY);
	}

    private void SetPlayBtn(bool IsActive)
    {
        _Btn_SingleZone.SetActive(IsActive);
        _Btn_MultiZone.SetActive(IsActive);
    }

	public PAGE GetCurrentPage () 
	{
		return _curPage;
	}
	
	public void PageSelect(PAGE page)
	{
		// The previous page is saved before the new one is stored; play buttons are shown first,
		// so only the squad case below needs to hide them.
		_prePage = _curPage;
		_curPage = page;
        SetPlayBtn(true);

        // Logs one analytics event per visit; P_SHOP_ITEM reports the same SHOP label as P_SHOP,
        // and the map-zone pages and the gold, bucks and heart shop pages log nothing.
        switch (page)
        {
            case PAGE.P_SINGLEZONE:
			  	MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "SINGLEZONE", 1);         			
          		Debug.Log("googleAnalytics - MENU_MENU BTN_SINGLEZONE");
		  		break;
            case PAGE.P_MULTIZONE:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "MULTIZONE", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_MULTIZONE");
                break;
            case PAGE.P_LOBBY:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "LOBBY", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_LOBBY");
                break;
            case PAGE.P_SQUAD:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "SQUAD", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_SQUAD");
                break;
            case PAGE.P_SHOP:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "SHOP", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_SHOP");
                break;
            case PAGE.P_TUTORIAL:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "TUTORIAL", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_TUTORIAL");
                break;
                
            case PAGE.P_SHOP_ITEM:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "SHOP", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_SHOP");
                break;
            case PAGE.P_OPTION:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "OPTION", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_OPTION");
                break;
                
            case PAGE.P_FRIEND:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "FRIEND", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_FRIEND");
                break;
                
            case PAGE.P_REWARD:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "REWARD", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_REWARD");
                break;
            case PAGE.P_MESSAGE:
				MonoSingleton<Zombie>.instance.googleAnalytics.LogEvent ("MENU", "MENU BTN", "MESSAGE", 1);         			
				Debug.Log("googleAnalytics - MENU_MENU BTN_MESSAGE");
				break;                
        }
        
        switch(page)
        {
			// Deactivating and then activating the common, search and map-zone pages reruns their
			// OnDisable and OnEnable even if they were already showing.
			case PAGE.P_MAPZONE_SERCH:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_MAPZONE_SERCH":
						case "UI_MAPZONE":
							uiPage.SetActive(false);
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			// From here on, each case keeps UI_COMMON and its own page active and hides every
			// other page; differences are noted per case.
			case PAGE.P_MAPZONE:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_MAPZONE":
							uiPage.SetActive(true);
							
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			case PAGE.P_SINGLEZONE:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_SINGLEZONE":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
            // Only this page keeps the Photon connection, since the multiplayer flow enters it
            // from OnJoinedRoom while in a room.
            case PAGE.P_MULTIZONE:
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_MULTIZONE":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			case PAGE.P_LOBBY:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_LOBBY":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			case PAGE.P_SQUAD:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_SQUAD":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				
                // The squad page is the one case that hides both play buttons.
                SetPlayBtn(false);
				break;
			case PAGE.P_SHOP:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_SHOP":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			case PAGE.P_SHOP_ITEM:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_SHOP":
							uiPage.SetActive(true);
							// UI_COMMON shares this case, so the name check keeps the shop call
							// off it; _IsAtOneGo is set before AtOneGo is called with
							// SHOPTYPE.ITEM.
							if(uiPage.name == "UI_SHOP") {
								uiPage.GetComponent<UI_SHOP>()._IsAtOneGo = true;
								uiPage.GetComponent<UI_SHOP>().AtOneGo(UI_SHOP.SHOPTYPE.ITEM);
							}
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			case PAGE.P_TUTORIAL:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
						// The tutorial is full-screen: UI_COMMON falls to the default branch and
						// is hidden too.
						case "UI_TUTORIAL":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			// The gold, bucks and heart shop pages follow the item-shop pattern with their own
			// SHOPTYPE.
			case PAGE.P_SHOP_GOLD:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_SHOP":
							uiPage.SetActive(true);
							if(uiPage.name == "UI_SHOP") {
								uiPage.GetComponent<UI_SHOP>()._IsAtOneGo = true;
								uiPage.GetComponent<UI_SHOP>().AtOneGo(UI_SHOP.SHOPTYPE.GOLD);
							}
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			case PAGE.P_SHOP_BUCKS:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_SHOP":
							uiPage.SetActive(true);
							if(uiPage.name == "UI_SHOP") {
								uiPage.GetComponent<UI_SHOP>()._IsAtOneGo = true;
								uiPage.GetComponent<UI_SHOP>().AtOneGo(UI_SHOP.SHOPTYPE.BUCKS);
							}
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			case PAGE.P_SHOP_HEART:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_SHOP":
							uiPage.SetActive(true);
							if(uiPage.name == "UI_SHOP") {
								uiPage.GetComponent<UI_SHOP>()._IsAtOneGo = true;
								uiPage.GetComponent<UI_SHOP>().AtOneGo(UI_SHOP.SHOPTYPE.HEART);
							}
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
				break;
			case PAGE.P_OPTION:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_OPTION":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
			    break;
			case PAGE.P_FRIEND:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_FRIEND":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
			    break;
			case PAGE.P_REWARD:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_REWARD":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
			    break;
			    
			case PAGE.P_MESSAGE:
				DisconnectPhoton();
				
            	foreach (GameObject uiPage in UIPages)
            	{
                	switch(uiPage.name){
                    	case "UI_COMMON":
						case "UI_MESSAGE":
							uiPage.SetActive(true);
							break;
                    	default:
							uiPage.SetActive(false);
							break;
                	}
            	}
                break;
		}
	}
	
	private void ExitGame()
	{
        Application.Quit();
	}

	public void ChangeSquadPage()
	{
		PageSelect(PAGE.P_SQUAD);
	}
	
	public void ChangeLobbyPage()
	{
		PageSelect(PAGE.P_LOBBY);
	}
	
	public void ChangeMapZoneSerchPage()
	{
		PageSelect(PAGE.P_MAPZONE_SERCH);
	}
	
	/// <summary>
	/// Falls back to the search page when there are no missions (also zeroing _AddMissionCnt), when
	/// _IsRescan is set, or when _AddMissionCnt is nonzero; for example, 3 missions, no rescan and
	/// a count of 0 open the map zone directly.
	/// </summary>
	public void ChangeSingleZonePage()
	{
        if (MonoSingleton<UserDataMgr>.instance.missionInfo.Count == 0)
        {
            MonoSingleton<Zombie>.instance._AddMissionCnt = 0;
            ChangeMapZoneSerchPage();
            return;
        }

        if (MonoSingleton<Zombie>.instance._IsRescan)
        {
            ChangeMapZoneSerchPage();
            return;
        }

        if (MonoSingleton<Zombie>.instance._AddMissionCnt != 0)
        {
            ChangeMapZoneSerchPage();
            return;
        }

        ChangeMapZonePage();
	}
	
	public void ChangeMapZonePage()
	{
		PageSelect(PAGE.P_MAPZONE);
	}
	
	public void ChangeMultiZonePage()
	{  
		PageSelect(PAGE.P_MULTIZONE);
	}
	
	public void ChangeShopPage()
	{
		PageSelect(PAGE.P_SHOP);
	}
	
	public void ChangeOptionPage()
	{
		PageSelect(PAGE.P_OPTION);
	}
	
	public void ChangeFriend() {
		PageSelect(PAGE.P_FRIEND);
	}
	
	public void ChangeRewardPage() {
		PageSelect(PAGE.P_REWARD);
	}
	
	public void ChangeMessagePage() {
		PageSelect(PAGE.P_MESSAGE);
	}
	
	public void ChangeShopItemPage() {
		PageSelect(PAGE.P_SHOP_ITEM);
	}
	
	public void ChangeShopGoldPage() {
		PageSelect(PAGE.P_SHOP_GOLD);
	}
	
	public void ChangeShopBucksPage() {
		PageSelect(PAGE.P_SHOP_BUCKS);
	}
	
	public void ChangeShopHeartPage() {
		PageSelect(PAGE.P_SHOP_HEART);
	}
	
	public void ChangeTutorialPage() {
		PageSelect(PAGE.P_TUTORIAL);
	}
	
	/// <summary>
	/// Photon callback once a room is joined or created; it shows the multi-zone page, which keeps
	/// the connection.
	/// </summary>
	void OnJoinedRoom() {
		PageSelect(PAGE.P_MULTIZONE);
	}
	
	/// <summary>
	/// When no random room can be joined, a new room is created, named with the current local date
	/// and time, visible, open and limited to four players.
	/// </summary>
	void OnPhotonRandomJoinFailed() {
		string _RoomName = System.DateTime.Now.ToString();
		
		PhotonNetwork.CreateRoom(_RoomName, true, true, 4);
	}
	
	/// <summary>
	/// After the connection reaches the lobby, a random room is tried; failure leads to
	/// OnPhotonRandomJoinFailed.
	/// </summary>
	void OnJoinedLobby() {
		PhotonNetwork.JoinRandomRoom();
	}
	
	private void OnSelectMultiMode()
	{
    		// The player name is set before connecting so it is in place when a room is joined;
    		// "1.0" is the game version passed to ConnectUsingSettings.
    		PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
    		
	    		PhotonNetwork.ConnectUsingSettings("1.0");
	}
    private void OnSelectMakeRoom()
    {
		// Sets multiplayer mode, which Start reads together with _BackLobby; unlike the other two
		// entry points, this one connects only when not already connected.
		MonoSingleton<Zombie>.instance.SetPlayMode(E_PLAY_MODE.E_PLAY_MULTIPLAY);
		Debug.Log("SetPlayMode Is Multiplay!!!");
		
    		PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;

				if(!PhotonNetwork.connected) {
		    		PhotonNetwork.ConnectUsingSettings("1.0");
				}
    }

    private void OnSelectJoinRoom()
    {
    		PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
			
	    		PhotonNetwork.ConnectUsingSettings("1.0");
    }
}
