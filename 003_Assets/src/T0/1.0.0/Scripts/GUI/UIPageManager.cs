/*
 * Drives the lobby screens by turning scene objects on and off according to their GameObject
 * names. PageSelect shows the named objects for a full page and hides every other entry of
 * UIPages. popSelect activates named popup objects from UIPops and records them as a group in
 * _popupList. Both methods push onto PageStack and PopupCheckStack together, so each history entry
 * pairs a Page with a flag saying whether it was a popup. BackPage, triggered by Escape from
 * Update, reads the top of both stacks to close a popup, return to the previous page or open the
 * exit popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIPageManager : MonoBehaviour
{
	private Page _prePage;
	private Page _curPage;
	/// <summary>
	/// One list of activated objects per open popup, newest last, so ClosePopup can hide exactly
	/// the objects popSelect turned on.
	/// </summary>
	private List<List<GameObject>> _popupList = new List<List<GameObject>>();
	
	public List<GameObject> UIPages;
	public List<GameObject> UIPops;
	/// <summary>
	/// Navigation history. Each push here is matched by a push to PopupCheckStack, and BackPage
	/// relies on the two tops describing the same entry.
	/// </summary>
	public Stack<Page> PageStack = new Stack<Page>();
	public Stack<bool> PopupCheckStack = new Stack<bool>();
	private static UIPageManager _instance = null;
	/// <summary>
	/// Found lazily with FindObjectOfType on first access and then cached. It logs and returns null
	/// when the scene has no instance. OnDisable clears the cache, so the next access searches
	/// again.
	/// </summary>
	public static UIPageManager instance
	{
		get
		{
			if (null == _instance)
			{
				_instance = FindObjectOfType(typeof(UIPageManager)) as UIPageManager;
				if (null == _instance)
				{
					Debug.Log("Fail to get UIPageManager instance");
				}
			}
			return _instance;
		}
	}

	public void QuitGame() { Application.Quit(); }
	protected void ChangeText(){}
	
	void Awake()
	{
		ChangeText();
	}
	
	// Use this for initialization
	void Start ()
	{
		// Sets the time scale to normal so scaled time runs in the lobby, whatever value it held
		// when the scene loaded.
		Time.timeScale = 1.0f;
		
		// Turning each object on and straight off lets Unity run its components' Awake and
		// OnEnable once. They are then set up before a page or popup first shows them, and every
		// object starts hidden.
		foreach( GameObject obj in UIPops )
		{
			obj.SetActive(true);
			obj.SetActive(false);
		}
		
		foreach( GameObject obj in UIPages )
		{
			obj.SetActive(true);
			obj.SetActive(false);
		}
		
		FMOD_Manager.instance.playBGM_Path_Find( "event:/BGM/BGM" );
		
		// When returning from a game, the stored play mode picks which lobby page opens instead of
		// the main page.
		if( Zombie.instance._BackLobby )
		{
			E_PLAY_MODE mod = Zombie.instance.GetPlayMode();
		
			if( mod == E_PLAY_MODE.E_PLAY_RANDOMMISSION )
			{
				this.PageSelectADVENTURE();
			}
			else if( mod == E_PLAY_MODE.E_PLAY_SURVIVAL )
			{
				Zombie.instance._BackLobby = false;
				this.PageSelectPVE();
			}
			else if( mod == E_PLAY_MODE.E_PLAY_MULTIPLAY )
			{
				Zombie.instance._BackLobby = false;

				this.PageSelectPVP();
			}
		
		}
		else
		{
			PageSelectMAIN();
		}
	
		// Runs after the page choice, so the mode has already been read above before it is
		// cleared.
		Zombie.instance.SetPlayMode(E_PLAY_MODE.E_PLAY_NONE);


	}
	
	void Update(){ EscapeAndroid();}

	/// <summary>
	/// Unity reports the Android back key as KeyCode.Escape, so both the back button and Escape
	/// step back through history.
	/// </summary>
	private void EscapeAndroid()
	{
        if(Input.GetKeyDown(KeyCode.Escape))
		{
			BackPage();
		}
	}
	
	void OnDisable()
	{
		_instance = null;
	}

	
	
	/// <summary>
	/// Each case turns on the matching objects and adds them to _list, and most popups also include
	/// the shared background object. A Page with no case still pushes an empty group and a history
	/// entry, which ClosePopup later removes normally.
	/// </summary>
	public void popSelect(Page page)
	{
		List<GameObject> _list = new List<GameObject>();
		
		switch(page)
		{
			case Page.Pop_PLAYGAME:		
			foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
				case "UI_Popup_PLAYGAME":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					break;
				}
			}	
			break;
		
			case Page.Pop_MAP:		
			foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_Popup_MAP_Mission":
					case "UI_Popup_MAP_Briefing":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					break;
				}
			}	
			break;
			
			
			case Page.Pop_PURCHASE:
			foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Popup_bg_02":
					case "UI_Popup_Purchase":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					break;
				}
			}	
			break;
			
			case Page.Pop_SHOP:
				foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
				case "UI_BG_Popup_bg_02":
				case "UI_Popup_Shop":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}

					break;
				}
			}	
			break;
			
			
			case Page.Pop_MESSAGES:
			foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Popup_bg_02":
					case "UI_Popup_Messages":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					break;
				}
			}	
			break;

			case Page.Pop_FRIENDS:
			foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Popup_bg_02":
					case "UI_Popup_Friends":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					break;
				}
			}	
			break;
			
			case Page.Pop_ACHIEVEMENTS:
				foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Popup_bg_02":
					case "UI_Popup_Achievements":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					
					break;
				}
			}	
			break;
			
			case Page.Pop_EXIT:
				foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Popup_bg_02":
					case "UI_Popup_Exit":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					
					break;
				}
			}	
			break;
			
			case Page.Pop_OPTION:
			foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Popup_bg_02":
					case "UI_Popup_Option":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					
					break;
				}
			}	
			break;
			case Page.Pop_ITEM:
				foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_Popup_Item":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					
					break;
				}
			}	
			break;

			case Page.Pop_RANKING:
				foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Popup_bg_02":
					case "UI_Popup_Ranking":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					
					break;
				}
			}	
			break;	
		
			case Page.Pop_DETAILCHARACTER:
			foreach( GameObject obj in UIPops )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Popup_bg_02":
					case "UI_Popup_CharacterDetail":
					{
						obj.SetActive(true);
						_list.Add(obj);
					}
					
					break;
				}
			}	
			break;

		}
		
		_popupList.Add(_list);
		
		
		// The true flag marks this history entry as a popup for BackPage.
		PageStack.Push( page );
		PopupCheckStack.Push( true );
	}
	
	/// <summary>
	/// Every object in UIPages is set either active or inactive, so objects not named for the
	/// chosen page are hidden. A Page without a case toggles nothing but is still pushed as a
	/// non-popup entry.
	/// </summary>
	public void PageSelect(Page page)
	{
		_prePage = _curPage;
		_curPage = page;
		
		switch(page)
		{
			case Page.P_MAIN:
				foreach( GameObject obj in UIPages )
				{
					switch(obj.gameObject.name)
					{
					case "UI_BG_Lobby":
					case "UI_Lobby_Squad":
					case "UI_Lobby_CashBtn":
					case "UI_Lobby_BottomBtn":
					case "UI_Lobby_SideBtn":
					case "UI_SlideSetEffect":
						{
							obj.SetActive(true);
						}
						
						break;
						
						default:
						{
							obj.SetActive(false);
						}
						
						break;
					}
			
				}	
			break;
			
			
			case Page.P_EQUIP:
			foreach( GameObject obj in UIPages )
			{
				switch(obj.gameObject.name)
				{
				case "UI_BG_Equip":
				case "UI_Lobby_CashBtn":
				case "UI_Equip_BottomBtn":
				case "UI_Equip_CharacterInfo":					
				case "UI_Equip_Inventory":
					{
						obj.SetActive(true);
					}
					
					break;
					
					default:
					{
						obj.SetActive(false);
					}
					
					break;
				}
		
			}	
			break;
			
			
			case Page.P_SQUAD:
				foreach( GameObject obj in UIPages )
			{
				switch(obj.gameObject.name)
				{
					case "UI_BG_Squad":
					case "UI_Lobby_Squad":
					case "UI_Lobby_CashBtn":
					case "UI_Squad_BottomBtn":
					case "UI_Squad_List":
					{
						obj.SetActive(true);
					}
					
					break;
					
					default:
					{
						obj.SetActive(false);
					}
					
					break;
				}
		
			}	
			break;
			
			
			case Page.P_MAP:
				foreach( GameObject obj in UIPages )
			{
				switch(obj.gameObject.name)
				{
					case "UI_MAP_BG":
					case "UI_Lobby_Squad":
					case "UI_Lobby_CashBtn":
					{
						obj.SetActive(true);
					}
					
						break;
					
					default:
					{
						obj.SetActive(false);
					}
					
					break;
				}
		
			}	
			break;
			
			
			case Page.P_MULTI:
				foreach( GameObject obj in UIPages )
			{
				switch(obj.gameObject.name)
				{
					case "UI_Battle_Store":
					case "UI_Lobby_CashBtn":
					case "UI_Lobby_Squad":
					case "UI_Multi_Room_Dev":
					{
						obj.SetActive(true);
					}
					
					break;
					
					default:
					{
						obj.SetActive(false);
					}
					
					break;
				}
		
			}	
			break;
			
			case Page.P_SURVIVAL:
				foreach( GameObject obj in UIPages )
			{
				switch(obj.gameObject.name)
				{
					case "UI_Lobby_CashBtn":
					case "UI_Lobby_Squad":				
					case "UI_Battle_PVE":
					case "UI_Battle_Store":
					{
						obj.SetActive(true);
					}
					
					break;
					
					default:
					{
						obj.SetActive(false);
					}
					
					break;
				}	
			}	
			break;
			
			case Page.P_DUNGEON:
				foreach( GameObject obj in UIPages )
			{
				switch(obj.gameObject.name)
				{
				case "UI_Lobby_Squad":
				case "UI_Lobby_CashBtn":
				case "UI_Battle_Store":
				case "UI_Battle_Dungeon":
					{
						obj.SetActive(true);
					}
					
					break;
					
					default:
					{
						obj.SetActive(false);
					}
					
					break;
				}
		
			}				
			break;
			
			}
		
		PageStack.Push( page );
		PopupCheckStack.Push(false);
	}
	
	
	public void OnReceiveMsg( GameObject obj)
	{
		if(null == obj)
			return;
		
	}
	
	private void ExitGame()
	{
		Application.Quit();
	}
	/// <summary>
	/// Clears the squad slot display if "_Team" exists. When in a Photon room, it notifies the
	/// other players, leaves the room and disconnects. It then closes all popups before showing
	/// P_MAIN.
	/// </summary>
	private void PageSelectMAIN()
	{
		GameObject obj = GameObject.Find("_Team");
		if(obj != null)
		{
			obj.GetComponent<UILobby_squadSlot>().ResetInfo();
		}
		
		if(PhotonNetwork.connected && PhotonNetwork.room != null)
		{
			PhotonProtocol.instance.SendPhotonPlayerDisconnected();
			PhotonNetwork.LeaveRoom();	
			PhotonNetwork.Disconnect();
		}
		
		CloseAllPopup();
		this.PageSelect(Page.P_MAIN);	
	}
	
	private void PageSelectEQUIP()
	{	
		this.PageSelect(Page.P_EQUIP);	
	}
	
	private void PageSelectSQUAD()
	{	
		this.PageSelect(Page.P_SQUAD);	
	}	
	
	private void PageSelectPVP()
	{	
		this.PageSelect(Page.P_MULTI);
	}	

	private void PageSelectPVE()
	{	
		Zombie.instance.SetPlayMode(E_PLAY_MODE.E_PLAY_SURVIVAL);
		
		this.PageSelect(Page.P_SURVIVAL);			
	}	

	
	private void PageSelectADVENTURE()
	{	
		this.PageSelect(Page.P_DUNGEON);		
	}	
	
	/// <summary>
	/// Pushes two entries, the map page and then the map popup, which the Pop_MAP branch of
	/// BackPage unwinds together.
	/// </summary>
	private void PageSelectMAP()
	{
		this.PageSelect(Page.P_MAP);	
		this.popSelect(Page.Pop_MAP);		
	}	
	
	private void PageSelectDungeon()
	{
		Zombie.instance.SetPlayMode(E_PLAY_MODE.E_PLAY_RANDOMMISSION);
		
		this.PageSelect(Page.P_DUNGEON);	
	}	
	
	
	private void PopupPLAYGAME() 
	{
		this.popSelect(Page.Pop_PLAYGAME) ;
	}
	
	private void PopupMAP() 
	{
		popSelect(Page.Pop_MAP);
	}		
	
	private void PopupPurchase() 
	{
		this.PageSelect(Page.Pop_PURCHASE) ;
	}	
	
	
	private void PopupShop() 
	{
		this.popSelect(Page.Pop_SHOP) ;
	}	

	
	private void PopupMessages() 
	{
		this.popSelect(Page.Pop_MESSAGES) ;
	}	

	
	private void PopupFriends() 
	{
		this.popSelect(Page.Pop_FRIENDS) ;
	}	

	
	private void PopupAchievements() 
	{
		this.popSelect(Page.Pop_ACHIEVEMENTS) ;
	}

	private void PopupRanking() 
	{
		this.popSelect(Page.Pop_RANKING) ;
	}	

	private void PopupOption() 
	{
		this.popSelect(Page.Pop_OPTION) ;
	}	
	
	public void PopupItem()
	{
		this.popSelect(Page.Pop_ITEM) ;		
	}
	

	private void PopupExit() 
	{
		this.popSelect(Page.Pop_EXIT) ;
	}			
	
	private void PopupDetail() 
	{
		this.popSelect(Page.Pop_DETAILCHARACTER) ;
	}
	

	/// <summary>
	/// Hides the newest popup group, drops it, and pops the top of both stacks, which popSelect
	/// pushed together with that group. Does nothing when no popup is open.
	/// </summary>
	public void ClosePopup()
	{
		if(_popupList.Count>0)
		{
			foreach(GameObject obj in _popupList[_popupList.Count-1])
				obj.SetActive(false);
			
			_popupList[_popupList.Count-1].Clear();
			_popupList.RemoveAt( _popupList.Count-1);
			
			PopupCheckStack.Pop();
			PageStack.Pop();
		}
	}	
	
	/// <summary>
	/// Hides each recorded group, newest first. While any group remains, both history stacks are
	/// emptied as well.
	/// </summary>
	private void CloseAllPopup()
	{
		while(_popupList.Count>0)
		{
			foreach(GameObject obj in _popupList[_popupList.Count-1])
				obj.SetActive(false);
			
			_popupList[_popupList.Count-1].Clear();
			_popupList.RemoveAt( _popupList.Count-1);
			
			PopupCheckStack.Clear();
			PageStack.Clear();
		}
	}	
	

	/// <summary>
	/// Peek reads the current entry without removing it. The Photon connection is dropped whenever
	/// that entry is a page rather than a popup.
	/// </summary>
	private void BackPage()
	{
		bool isPop = PopupCheckStack.Peek();
		Page curPage = PageStack.Peek(); 
		

		if(!isPop && PhotonNetwork.connected)
		{
			if(PhotonNetwork.room != null)
				PhotonNetwork.LeaveRoom();	
			
			PhotonNetwork.Disconnect();
		}
		
		// For the map popup, it closes the popup, then discards the two entries beneath it (the
		// map page and the one before it) and shows the main page.
		if(curPage == Page.Pop_MAP)
		{		
			if(isPop)
				ClosePopup();
			PageStack.Pop();
			Page tmpPage = PageStack.Pop();
			PageSelect(Page.P_MAIN);
		}
		
		else if(curPage != Page.P_MAIN)
		{		
			if(isPop == true)
				ClosePopup();
			
			else		
			{		
				// Pops the current page, then pops the previous one, because PageSelect pushes it
				// again. Example: history MAIN, EQUIP pops down to empty, then PageSelect(P_MAIN)
				// leaves just MAIN. An empty stack falls back to P_MAIN.
				PageStack.Pop();
				Page page = PageStack.Count > 0 ? PageStack.Pop() : Page.P_MAIN;
				PageSelect(page);
			}
		
		}
		
		else
		{
			// On the main page, going back opens the exit popup instead of navigating.
			popSelect(Page.Pop_EXIT);
		}
	}

	private void StartTutorialGame()
	{
		// The mission id is stored first because the lookup below reads it back through GetMission
		// to find the map's prefab path.
		Zombie.instance.SetMission(200001);
		LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].mapID].prefabPath;
		LoadingScene.instance.nextScene = "Tutorial_game";
		
		LoadingScene.instance.run(false);
	}
}
