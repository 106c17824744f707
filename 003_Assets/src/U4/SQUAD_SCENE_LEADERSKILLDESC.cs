/*
 * Shows the selected squad player's passive skill name, description and icon whenever the panel is
 * enabled, reading the player from user data and the text from the skill and game-text tables.
 */
using UnityEngine;

public class UI_SQUAD_LEADERSKILLDESC : MonoBehaviour
{
  public UILabel _SkillName;
   public UILabel _SkillDesc;
   public UISprite _SkillSprite;

  void Start()
  {
  }

  void Update()
  {
  }

  void OnEnable()
  {
    int playerIndex = MonoSingleton<UI_SQUAD>.instance.playerIndex;
    int skillID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._passiveID;
    int charID = skillID > 0 ? CSVLoader<ReaderSkillTable>.instance.GetData()[skillID].charID : 0;

    // Without a positive skill ID, the labels and sprite keep their previous content.
    if (skillID > 0)
    {
      int skillLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._skillLevel;

      _SkillName.text =
        CSVLoader<GameTextTable>.instance.GetData()[
        CSVLoader<ReaderSkillTable>.instance.GetData()[skillID].nameID].desc;
      _SkillDesc.text =
        CSVLoader<GameTextTable>.instance.GetData()[
        CSVLoader<ReaderSkillTable>.instance.GetData()[skillID].descID].desc;

      // For charID 12 this builds "ps12_1_nor".
      _SkillSprite.spriteName = "ps" + charID + "_" + 1 + "_" + "nor";
      _SkillSprite.MakePixelPerfect();
    }
  }
}
