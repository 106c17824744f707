/*
 * One selectable entry in the tutorial menu, identified by its MENUTYPE. When the entry is
 * selected, ChangedMenu maps the type to a description and a sprite name. It writes them into the
 * info label and sprite found by name in the scene, and tells the UI_TUTORIAL singleton whether to
 * show the how-to-play button. Every entry writes to the same shared label and sprite, so the last
 * entry changed decides what is shown. ResetMenu and SetToggle keep the title object visible only
 * while the entry's toggle is off.
 */
using UnityEngine;

public class UI_TUTORIAL_MENU : MonoBehaviour {

	public GameObject						_Marking;
	public GameObject						_Title;
	public UILabel 							_InfoText;
	public UISprite 						_InfoTexture;
	
	public UILabel							_SelTitle;
	public UILabel							_NSelTitle;
	
	private bool							_IsActive = false;
		
	/// <summary>
	/// Unity serializes _MenuType by its number, so reordering these members changes which type
	/// already-assigned entries hold.
	/// </summary>
	public enum MENUTYPE {
		NONE = 0	,
		HOWTOPLAY	,	
		LOBBY		,	
		EDITSQUAD	,	
		EQUIPMENT	,	
		CHARACTERINFORMATION		,	
		CHARACTERSTATS	,	
		AUTOMISSION		,	
		SINGLEPLAYERMODE		,	
		MULTIPLAYERMODE	,	
	}
	
	public MENUTYPE			_MenuType;
	
	/// <summary>
	/// On each enable, this replaces any inspector references with the objects named InfoMation_Log
	/// and InfoMation_Texture found in the scene.
	/// </summary>
	void OnEnable() {
		 _InfoText 		= GameObject.Find("InfoMation_Log").GetComponent<UILabel>();
		 _InfoTexture 	= GameObject.Find("InfoMation_Texture").GetComponent<UISprite>();
	}
	
	public void SetTitleObject(bool value) {
		_Title.SetActive(value);
	}
	
	/// <summary>
	/// Writes the same text to both the selected and unselected title labels, so the title reads
	/// the same in either state.
	/// </summary>
	public void SetTitleLabel(string str) {
		_SelTitle.text = _NSelTitle.text = str;
	}

	public void SetInfoText(string str) {
		_InfoText.gameObject.SetActive(true);
		_InfoText.text = str;
	}
	
	public void SetInfoTexture(string str) {
		_InfoTexture.gameObject.SetActive(true);
		_InfoTexture.spriteName = str;
	}
	
	public void OnPlayHowToPlay() {
	}
	
	public void ChangedMenu() {
		string Message = string.Empty;
		
		switch(_MenuType) {
		case MENUTYPE.NONE:
			break;
		case MENUTYPE.AUTOMISSION:
			Message = "You may choose to automate a mission or to play it manually. During this period, characters will be away from the compound and cannot be assigned to other missions. Return time scales with location & character level.";
			break;
		case MENUTYPE.CHARACTERINFORMATION:
			Message = "When your character earns enough experience points to gain another level, the upgrade buttons will appear.";
			break;
		case MENUTYPE.CHARACTERSTATS:
			Message = "HP(Health Point) is the character's total health point. REC(HP Recovery) determines the amount of health a unit regains each second. EVA(Evasion) is the success rate of the character avoiding a hit from the opponent. DEF(Defense) is the total physical damage reduced.";
			break;
		case MENUTYPE.EDITSQUAD:
			Message = "There are four specialty roles available to your squad : Assault, Engineer, Sniper, and Support. The use of appropriate squad tactics can mean the difference between success and failure.";
			break;
		case MENUTYPE.EQUIPMENT:
			Message = "Each character has their own unique weapon that suit different play styles and strategies. Weapons can be obtained for free as you progress through the game. More weapons can be purchased in the store, using either bucks earned in-game, or gold bar.";
			break;
		case MENUTYPE.HOWTOPLAY:
			Message = "How To Play";
			break;
		case MENUTYPE.LOBBY:
			Message = "You will spend the bulk of your time in two areas: Lobby and Squad menu. Learning to navigate through these two menus quickly and easily will help you enjoy the game that much more.";
			break;
		case MENUTYPE.MULTIPLAYERMODE:
			Message = "Basically the Multiplayer mode is about finding the best compromise between attacking your opponents by sending attack items and defending your lives against incoming zombies.";
			break;
		case MENUTYPE.SINGLEPLAYERMODE:
			Message = "You can call squad members into battle to perform active skills. Each character automatically targets the nearest enemy. After an assist character is summoned, you need to wait certain amount of time before you can summon them again.";
			break;
		}
		
		string Texture_Message = string.Empty;
		
		// HOWTOPLAY and NONE both leave the sprite name empty.
		switch(_MenuType) {
		case MENUTYPE.NONE:
			break;
		case MENUTYPE.AUTOMISSION:
			Texture_Message = "tut_7";
			break;
		case MENUTYPE.CHARACTERINFORMATION:
			Texture_Message = "tut_5";
			break;
		case MENUTYPE.CHARACTERSTATS:
			Texture_Message = "tut_6";
			break;
		case MENUTYPE.EDITSQUAD:
			Texture_Message = "tut_3";
			break;
		case MENUTYPE.EQUIPMENT:
			Texture_Message = "tut_4";
			break;
		case MENUTYPE.HOWTOPLAY:
			Texture_Message = string.Empty;
			break;
		case MENUTYPE.LOBBY:
			Texture_Message = "tut_2";
			break;
		case MENUTYPE.MULTIPLAYERMODE:
			Texture_Message = "tut_9";
			break;
		case MENUTYPE.SINGLEPLAYERMODE:
			Texture_Message = "tut_8";
			break;
		}
		
		// Only HOWTOPLAY shows the play button; every other type, NONE included, first stops and
		// hides the video player, then hides the button.
		if(_MenuType == MENUTYPE.HOWTOPLAY) {
			MonoSingleton<UI_TUTORIAL>.instance.SetHowToPlayButton(true);
		} else {
			MonoSingleton<UI_TUTORIAL>.instance.ResetHowToPlayButton();
			MonoSingleton<UI_TUTORIAL>.instance.SetHowToPlayButton(false);
		}

		// Both setters also activate their objects, so even NONE leaves the label and sprite
		// visible with empty values.
		SetInfoTexture(Texture_Message);
		SetInfoText(Message);
	}
	
	/// <summary>
	/// The title is shown while the toggle is off and hidden while it is on.
	/// </summary>
	public void SetToggle() {
		SetTitleObject(!GetComponent<UIToggle>().value);
	}
	
	/// <summary>
	/// Returns the entry to its unselected look: title shown, marking fully transparent, toggle
	/// off.
	/// </summary>
	public void ResetMenu() {
		SetTitleObject(true);
		_Marking.GetComponent<UISprite>().alpha = 0.0f;
		GetComponent<UIToggle>().value	= false;
	}
}
