/*
 * Fills the character panel for the player selected in UISquad_List: the name and level line, the
 * passive and active skill slots, and the experience gauge. Data comes from UserDataMgr and the
 * CSV tables. When the panel is disabled it sets bReset, and the next OnEnable refreshes it.
 * PassiveSelect looks up the next passive level for the selected character and sends a purchase
 * request when bucks cover the price.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEquip_CharacterInfo : MonoSingleton< UIEquip_CharacterInfo > 
{
	public RenderTexture[]	textureList;
	
	public UITexture charPicTex;
	public UILabel activeTitle;
	public UILabel activeLvl;
	public UILabel passiveTitle;
	public UILabel passiveLvl;
	public UILabel MemberLvlName;
	
	public UISprite activeIcon;
	public UISprite passiveIcon;
	
	public UISprite characterExp;
    	
	/// <summary>
	/// Set on disable so that the panel refreshes the next time it is shown.
	/// </summary>
	private bool bReset;
	private int _playerIndex = -1;

    void OnEnable()
    {
        if( bReset == true )
        {
            SendSlotCharacterInfo();

            bReset = false;
        }
    }

    void OnDisable()
    {
        bReset = true;
    }
	
	private void OnRecvCharacterALL()
    {
        SendSlotCharacterInfo();
	}
	
	public void SendSlotCharacterInfo()
    {
		// The player index comes from the squad list's current selection and is shared with
		// UIPlayers_Cam.
		_playerIndex = MonoSingleton<UISquad_List>.instance.selectObject.GetComponent<UISquad_Item>().playerIndex;
		
		MonoSingleton< UIPlayers_Cam >.instance.selectIndex = _playerIndex;
		
		int charID = UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._charID;
		int NameId = CSVLoader<CharTable>.instance.GetData()[ charID ].name_Id;
		
		// The line is written as "Lv", the level, a dot and the localized name.
		MemberLvlName.text = "Lv" +  UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._level.ToString() + "." +  CSVLoader< GameTextTable >.instance.GetData()[ NameId ].desc ;
		
		int passiveIndex = UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._passiveID;
		// A passive ID of 0 or less hides all three passive widgets.
		if( passiveIndex > 0 )
        {
			int charIndex = CSVLoader< ReaderSkillTable >.instance.GetData()[ passiveIndex ].charID;
			int pVIndex = CSVLoader< ReaderSkillTable >.instance.GetData()[ passiveIndex ].level;
			
			passiveLvl.enabled = true;
			passiveIcon.enabled = true;
			passiveTitle.enabled = true;
			
			passiveLvl.text = "Lv" + pVIndex.ToString();
			// The sprite name follows the pattern "ps{charID}_{level}_nor".
			passiveIcon.spriteName = "ps" + charIndex + "_" + pVIndex +  "_nor";
			passiveTitle.text = CSVLoader< GameTextTable >.instance.GetData()[ CSVLoader< ReaderSkillTable >.instance.GetData()[ passiveIndex ].nameID ].desc;
		}
        else
        {
			passiveLvl.enabled = false;
			passiveIcon.enabled = false;
			passiveTitle.enabled = false;
		}
	
		int activeIndex = UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._skillID;
		// A skill ID of 0 or less hides the active slot widgets.
		if( activeIndex > 0 )
        {
			int lVIndex = UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._skillLevel;
			activeLvl.enabled = true;
			activeIcon.enabled = true;
			activeTitle.enabled = true;
			activeLvl.text = "Lv" + lVIndex.ToString();
			// The active icon uses the player's own skill level, not a table level.
			activeIcon.spriteName = "ac" + CSVLoader< SkillTable >.instance.GetData()[ activeIndex ].charID + "_" + lVIndex + "_nor";
			activeTitle.text = CSVLoader< GameTextTable >.instance.GetData()[ CSVLoader< SkillTable >.instance.GetData()[ activeIndex ].nameID ].desc;			
		}
        else
        {
			activeLvl.enabled = false;
			activeIcon.enabled = false;
			activeTitle.enabled = false;
		}
		
		int level = UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._level;
		float curExp = UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._exp;
		float needExp = CSVLoader< ExpTable >.instance.GetData()[ level ].Exp;
		float maxExp = CSVLoader< ExpTable >.instance.GetData()[ level + 1 ].Exp;
		
		// The gauge is the current exp divided by the gap between this level's and the next
		// level's table values; for example, thresholds of 100 and 250 with curExp 75 give 0.5.
		float fillGauge = curExp / (maxExp - needExp);
		characterExp.fillAmount = fillGauge;
	}


	private void OnRecvItemALL()
    {
		MonoSingleton< UIPlayers_Cam >.instance.selectIndex = MonoSingleton< UISquad_List >.instance.selectObject.GetComponent< UISquad_Item >().playerIndex;
	}

	// passive
	private void PassiveSelect()
    {
		int currentLevel = 0;
		
		// A passive ID missing from the table counts as level 0, so the lookup targets level 1.
		if( CSVLoader< ReaderSkillTable >.instance.GetData().ContainsKey( UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._passiveID ) )
		{
			currentLevel = CSVLoader< ReaderSkillTable >.instance.GetData()[ UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._passiveID ].level;
		}
		
		++currentLevel;
		
		// Scans for the entry with the same character and the next level.
		foreach( KeyValuePair< int, ReaderSkillTable.sData > iter in CSVLoader< ReaderSkillTable >.instance.GetData() )
        {
			if( iter.Value.charID != UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._charID )
            {
				continue;
			}
						
            if( iter.Value.level != currentLevel )
            {
                continue;
            }

            if ( UserDataMgr.instance.userGameInfo.bucks >= iter.Value.price )
            {
                MonoSingleton< NordeRenProtocol >.instance.SendUserCharPassive( UserDataMgr.instance.userGameInfo.GetPlayer( _playerIndex )._charID, iter.Key );
            }
            else
            {
                Debug.Log( "No Money" );
            }
            // Returns after the first matching entry, whether or not a request was sent.
            return; // 나갈껀 나가자.
		}
	}

	// active
	private void ActiveSelect()
	{
        Debug.Log( "active" );
	}
}
