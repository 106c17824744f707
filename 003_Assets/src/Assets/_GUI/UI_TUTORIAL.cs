/*
 * Drives the tutorial screen. Each time it is enabled, it labels every menu entry by its type,
 * resets the shared info log and all entries, then selects the first how-to-play entry. That
 * entry's ChangedMenu calls back into SetHowToPlayButton, while other entries call
 * ResetHowToPlayButton to stop and hide the video player. PlayInfoVideo hides the play button and
 * starts the player in a coroutine, and OnBack hands control to the lobby page through UIPageMGR.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_TUTORIAL : MonoSingleton<UI_TUTORIAL> {

	public List<GameObject>				_ListMenu;
	public GameObject					_InfoTextLog;
	
	public bool							m_bFinish				= false;
	private bool						_IsMoviePlay 			= false;
	public GameObject                   _BtnPlay;
	
	// How To Play
	public GameObject					_MovieTexture;
	public GameObject					_EasyMovieManager;
	
	private void OnEnable() {
		Init ();
	}
	
	/// <summary>
	/// Runs on every enable, so reopening the tutorial restores the default selection; NONE entries
	/// get an empty title.
	/// </summary>
	private void Init() {
		for(int i = 0; i < _ListMenu.Count; i++) {
			UI_TUTORIAL_MENU.MENUTYPE _MenuType
				= _ListMenu[i].GetComponent<UI_TUTORIAL_MENU>()._MenuType;
			
			string _SelName = string.Empty;
			
			switch(_MenuType) {
			case UI_TUTORIAL_MENU.MENUTYPE.NONE:
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.AUTOMISSION:
				_SelName = "AUTO-MISSION";
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.CHARACTERINFORMATION:
				_SelName = "CHARACTER INFORMATION";
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.CHARACTERSTATS:
				_SelName = "CHARACTER STATS";
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.EDITSQUAD:
				_SelName = "EDIT SQUAD";
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.EQUIPMENT:
				_SelName = "EQUIPMENT";
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.HOWTOPLAY:
				_SelName = "HOW TO PLAY";
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.LOBBY:
				_SelName = "LOBBY";
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.MULTIPLAYERMODE:
				_SelName = "MULTIPLAYER MODE";
				break;
			case UI_TUTORIAL_MENU.MENUTYPE.SINGLEPLAYERMODE:
				_SelName = "SINGLEPLAYER MODE";
				break;
			}
						
			_ListMenu[i].GetComponent<UI_TUTORIAL_MENU>().SetTitleLabel(_SelName);
		}
		
		_InfoTextLog.GetComponent<UILabel>().text
			= "How can I help you....";
		
		// All entries are reset before one is selected, so earlier selections and markings don't
		// linger.
		for(int i = 0; i < _ListMenu.Count; i++) {
			_ListMenu[i].GetComponent<UI_TUTORIAL_MENU>().ResetMenu();
		}
		
		// The break means only the first HOWTOPLAY entry is selected; with none present, no entry
		// is selected and the log keeps its default text.
		for(int i = 0; i < _ListMenu.Count; i++) {
			UI_TUTORIAL_MENU.MENUTYPE _MenuType
				= _ListMenu[i].GetComponent<UI_TUTORIAL_MENU>()._MenuType;
			
			if(_MenuType == UI_TUTORIAL_MENU.MENUTYPE.HOWTOPLAY) {
				_ListMenu[i].GetComponent<UIToggle>().value = true;
				_ListMenu[i].GetComponent<UI_TUTORIAL_MENU>().ChangedMenu();
				break;
			}
		}
	}
	
	public void SetToggle() {
	}
	
	public void OnBack() {
		MonoSingleton<UI_COMMON>.instance.SetTutorialTogleBack();
		UIPageMGR.instance.ChangeLobbyPage();
	}
	
	
	/// <summary>
	/// Activates the player object before calling Play, clears m_bFinish, and ends after a single
	/// frame.
	/// </summary>
	IEnumerator ShowMovieTexture () {
		_EasyMovieManager.SetActive(true);
		_EasyMovieManager.GetComponent<MediaPlayerCtrl>().Play();
		
		m_bFinish	= false;
		yield return null;
	}
	
	public void SetHowToPlayButton( bool value) {
		_BtnPlay.SetActive(value);
	}
	
	public void PlayInfoVideo() {
		_BtnPlay.SetActive(false);
		StartCoroutine(ShowMovieTexture());
	}
	
	public void ResetHowToPlayButton() {
		_EasyMovieManager.GetComponent<MediaPlayerCtrl>().Stop();
		_EasyMovieManager.SetActive(false);
	}
}
