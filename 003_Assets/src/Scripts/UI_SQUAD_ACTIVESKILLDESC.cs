/*
 * On each enable, fills the name, description and icon of the active skill for the player chosen
 * on the squad screen, using the skill and text tables.
 */
using UnityEngine;

public class UI_SQUAD_ACTIVESKILLDESC : MonoBehaviour 
{
	public UILabel		_SkillName;
	public UILabel		_SkillDesc;
	public UISprite		_SkillSprite;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnEnable()
	{
		int playerIndex			=	MonoSingleton<UI_SQUAD>.instance.playerIndex;		
		int skillID				=	MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex )._skillID;
		
		// A skill ID of zero or less leaves the labels and icon showing whatever they had before.
		if( skillID > 0 )
		{
			int skillLevel			=	MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex )._skillLevel;
			
			_SkillName.text			=	CSVLoader<GameTextTable>.instance.GetData()[ CSVLoader<SkillTable>.instance.GetData()[skillID].nameID ].desc;
			_SkillDesc.text 		= 	CSVLoader<GameTextTable>.instance.GetData()[ CSVLoader<SkillTable>.instance.GetData()[skillID].descID ].desc;
			// The icon name is built from the skill's character ID. For example, charID 12 gives
			// "ac12_1_nor".
			_SkillSprite.spriteName	= "ac" + CSVLoader<SkillTable>.instance.GetData()[ skillID ].charID + "_1_nor";
			_SkillSprite.MakePixelPerfect();
		}
		

	}

}
