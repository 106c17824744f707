/*
 * Switches the lobby between three mode panels and starts the matching game flow. The OnActivate
 * handlers store the chosen mode in _eMode and call refresh, which shows only that mode's panel.
 * Story and single selection close the popup and open their pages. Multiplayer selection records
 * makeRoom, sets the player name and connects to Photon. OnJoinedLobby then either creates a room
 * or tries a random join, and a failed random join also creates a room. Joining a room clears the
 * notice and opens the multi page.
 */
using UnityEngine;

public class UILobbySelectMode : MonoBehaviour {

	public enum E_MODE
	{
		E_MODE_STORY,
		E_MODE_SINGLE,
		E_MODE_MULTI,
	}
	
	E_MODE _eMode = E_MODE.E_MODE_STORY;
	
	public GameObject storyRoot;
	public GameObject singleRoot;
	public GameObject multiRoot;	
	
	void OnEnable()
	{
	
	}
	
	/// <summary>
	/// Hides all three roots first, then shows only the one for _eMode, so at most one panel stays
	/// active; unassigned roots are skipped.
	/// </summary>
	void refresh()
	{
		if( storyRoot )
		{
			storyRoot.SetActive( false );
		}
		
		if( singleRoot )
		{
			singleRoot.SetActive( false );
		}
		
		if( multiRoot )
		{
			multiRoot.SetActive( false );
		}
		
		switch( _eMode )
		{
		case E_MODE.E_MODE_STORY:
			{
				if( storyRoot )
				{
					storyRoot.SetActive( true );
				}
			}break;
		case E_MODE.E_MODE_SINGLE:
			{
				if( singleRoot )
				{
					singleRoot.SetActive( true );
				}
			}break;
		case E_MODE.E_MODE_MULTI:
			{
				if( multiRoot )
				{
					multiRoot.SetActive( true );
				}
			}break;
		}
	}
	
	/// <summary>
	/// A false argument leaves both the mode and the panels unchanged.
	/// </summary>
	void OnActivateStory( bool active )
	{
		if( active )
		{
			_eMode = E_MODE.E_MODE_STORY;
			
			refresh();
		}
	}
	
	void OnActivateSingle( bool active )
	{
		if( active )
		{
			_eMode = E_MODE.E_MODE_SINGLE;
			refresh();
		}
	}
	
	void OnActivateMulti( bool active )
	{
		if( active )
		{
			_eMode = E_MODE.E_MODE_MULTI;
			refresh();
		}
	}
	
	void OnSelectStoryMode()
	{

		UIPageManager.instance.ClosePopup();
		UIPageManager.instance.PageSelect(Page.P_MAP);
		UIPageManager.instance.popSelect(Page.Pop_MAP);
	}
	
	void OnSelectSingleMode()
	{

		UIPageManager.instance.ClosePopup();
		UIPageManager.instance.PageSelect(Page.P_SURVIVAL);
	}
	
	void OnPhotonRandomJoinFailed()
	{
		// The room name is the current local time as text, and the room holds at most 4 players.
		string _name = System.DateTime.Now.ToString();
		PhotonNetwork.CreateRoom( _name, true, true, 4 );
	}
	
	void OnJoinedRoom()
	{
		NoticePopup.instance.Notice = string.Empty;
		
		UIPageManager.instance.PageSelect( Page.P_MULTI );
	}
	
	void OnJoinedLobby()
	{
		// makeRoom is true only after OnSelectMakeRoom; the other multiplayer selections clear it.
		if( makeRoom )
		{
			OnPhotonRandomJoinFailed();
		}
		else
		{
			PhotonNetwork.JoinRandomRoom();
		}
	}
	
	void OnSelectMultiMode()
	{
		makeRoom = false;
		PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
		
		PhotonNetwork.ConnectUsingSettings( "1.0" );
	}

	/// <summary>
	/// Must be set before connecting, because OnJoinedLobby reads it afterwards.
	/// </summary>
	bool makeRoom = false;
	
	void OnSelectMakeRoom()
	{
		MonoSingleton<Zombie>.instance.SetPlayMode( E_PLAY_MODE.E_PLAY_MULTIPLAY );
		NoticePopup.instance.Notice = "Wait...";
		
		makeRoom = true;

		PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
		
		// When already connected, this calls OnJoinedLobby directly instead of connecting again.
		if( PhotonNetwork.connected == false )
		{
			PhotonNetwork.ConnectUsingSettings( "1.0" );
		}
		else
		{
			OnJoinedLobby();
		}
	}
	
	void OnSelectJoinRoom()
	{
		NoticePopup.instance.Notice = "Wait...";
		
		makeRoom = false;
		
		PhotonNetwork.playerName = MonoSingleton<UserDataMgr>.instance.userInfo.userNickname;
		
		PhotonNetwork.ConnectUsingSettings( "1.0" );
	}
	
	#region Alter_Text
	public UILabel Btn_SqudSet;
	public UILabel Btn_StoryMode;
	public UILabel Btn_AdventureMode;
	public UILabel Btn_SingleMode;
	public UILabel Btn_MultiMode;
	public UILabel Btn_Shop;
	
	
	void TextSet()
	{
		// Each label reads a fixed text-table id, so every id must exist in the loaded data.
		Btn_SqudSet.text = CSVLoader<GameTextTable>.instance.GetData()[60063].desc;
		Btn_StoryMode.text = CSVLoader<GameTextTable>.instance.GetData()[60064].desc;
		Btn_AdventureMode.text = CSVLoader<GameTextTable>.instance.GetData()[60065].desc;
		Btn_SingleMode.text = CSVLoader<GameTextTable>.instance.GetData()[60066].desc;
		Btn_MultiMode.text = CSVLoader<GameTextTable>.instance.GetData()[60067].desc;
		Btn_Shop.text = CSVLoader<GameTextTable>.instance.GetData()[60068].desc;
	}
	#endregion
}
