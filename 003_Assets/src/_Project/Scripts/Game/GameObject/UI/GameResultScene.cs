/*
 * Fills the post-game result screen when it starts, and handles its two buttons. Start finds every
 * label by its scene object name and writes the kill count into both the kill label and the
 * total-score label. It gets the mission text through the mission and text tables, then fills one
 * panel per party slot from the user's saved slots, spawning each character's picture prefab with
 * its ready animation. Close returns to the ready room through the loading scene, and replay loads
 * the current mission's map directly.
 */
using UnityEngine;

public class GameResultScene : MonoBehaviour {
	/// <summary>
	/// UI handles for one party slot panel; _picPos is the anchor that the character picture is
	/// parented under.
	/// </summary>
	private struct sPlayerInfoUI {
		public GameObject _info;
		public UILabel _name;
		public UILabel _exp;
		public UILabel _level;
		public UILabel _bonus;
		public GameObject _picPos;
	}

	sPlayerInfoUI[] _playerInfo;
	UILabel _bonusLabel;
	UILabel _challengeLabel;
	UILabel _missionClearLabel;
	UILabel _squadsurvicedLabel;
	UILabel _totalscoreLabel;
	UILabel _zombiekillLabel;

	UILabel _missionDescLabel;
	// Use this for initialization
	void Start () {
		_bonusLabel = GameObject.Find("BONUS").GetComponent<UILabel>();
		_challengeLabel = GameObject.Find("CHALLENGE").GetComponent<UILabel>();
		_missionClearLabel = GameObject.Find("MISSION_CLEAR").GetComponent<UILabel>();
		_squadsurvicedLabel = GameObject.Find("SQUADSURVICED").GetComponent<UILabel>();
		_totalscoreLabel = GameObject.Find("TOTAL_SCORE").GetComponent<UILabel>();
		_zombiekillLabel = GameObject.Find("ZOMBIE_KILL").GetComponent<UILabel>();

		_missionDescLabel = GameObject.Find("MISSION_DESC").GetComponent<UILabel>();

		_bonusLabel.text = "0";
		_challengeLabel.text = "0";
		_missionClearLabel.text = "0";
		_zombiekillLabel.text = Zombie.instance.GetKillCount().ToString();
		_squadsurvicedLabel.text = "0";
		_totalscoreLabel.text = Zombie.instance.GetKillCount().ToString();

		// Index 0..3 matches party slot i-1 below, while the scene objects use the suffixes 1..4.
		_playerInfo = new sPlayerInfoUI[4];	
		int iTemp = 0;
		// The mission row's missionClear value is itself a key into the text table, so a mission
		// whose missionClear is k shows the desc of text row k.
		iTemp = CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].missionClear;
		_missionDescLabel.text = CSVLoader<GameTextTable>.instance.GetData()[iTemp].desc;

		GameObject temp = null;
		for (int i=1; i<5; i++) {
			_playerInfo[i-1]._info = GameObject.Find("PCINFO_"+i);
			_playerInfo[i-1]._name = GameObject.Find("PCNAME_"+i).GetComponent<UILabel>();
			_playerInfo[i-1]._exp = GameObject.Find("PCEXP_"+i).GetComponent<UILabel>();
			_playerInfo[i-1]._bonus = GameObject.Find("PCBONUS_"+i).GetComponent<UILabel>();
			_playerInfo[i-1]._level = GameObject.Find("PCLEVEL_"+i).GetComponent<UILabel>();
			_playerInfo[i-1]._picPos = GameObject.Find("PARTY_PIC_POS" + i);

			// A slot index of -1 marks an empty slot: its panel is hidden and nothing else for it
			// is filled.
			if (UserDataMgr.instance.userGameInfo.GetSlotIndex(i-1) == -1) {
				_playerInfo[i-1]._info.SetActive(false);
				continue;
			}
			_playerInfo[i-1]._info.SetActive(true);
			iTemp = CSVLoader<CharTable>.instance.GetData()[UserDataMgr.instance.userGameInfo.GetSlot(i-1)._charID].name_Id;

			_playerInfo[i-1]._name.text = CSVLoader<GameTextTable>.instance.GetData()[iTemp].desc;
			_playerInfo[i-1]._level.text = UserDataMgr.instance.userGameInfo.GetSlot(i-1)._level.ToString();
			_playerInfo[i-1]._exp.text = UserDataMgr.instance.userGameInfo.GetSlot(i-1)._exp.ToString();
			_playerInfo[i-1]._bonus.text = "0";
			// The picture prefab sits at the character's prefabPath with "_Pic" appended; if it
			// doesn't load, the panel is still filled but shows no picture.
			temp = Resources.Load(CSVLoader<CharTable>.instance.GetData()[UserDataMgr.instance.userGameInfo.GetSlot(i-1)._charID].prefabPath+"_Pic") as GameObject;

			if (temp) {
				temp = Instantiate(temp) as GameObject;
				// Setting the parent keeps the world position, so the prefab's own local position
				// is read first and reapplied, placing the picture relative to the slot anchor.
				Vector3 pos = new Vector3();
				pos = temp.transform.localPosition;
				temp.transform.parent = _playerInfo[i - 1]._picPos.transform;
				temp.transform.localPosition = pos;
				
				Animator animator = PlayerController.SetPlayerAni(temp, UserDataMgr.instance.userGameInfo.GetSlot(i-1)._charID);
				if (animator) {
					animator.enabled = true;
					animator.SetBool("READY", true);
				}
			}

		}
		
	}
	
	public void OnClickClose () {
		LoadingScene.instance.nextScene = "readyroom";	
		LoadingScene.instance.run(false);
	}
	
	public void OnClickReplay () {
		// The mission row gives mapID, and that map row's prefabPath is loaded as the scene name;
		// this goes around the loading scene that close uses.
		Application.LoadLevel(CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[Zombie.instance.GetMission()].mapID].prefabPath);		
	}
}
