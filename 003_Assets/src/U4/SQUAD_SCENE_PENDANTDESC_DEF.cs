/*
 * Shows the equipped talisman's name, stats and pendant sprite for the player UI_SQUAD currently
 * shows, and refreshes on every enable.
 */
using UnityEngine;

public class UI_SQUAD_PENDANTDESC : MonoBehaviour
{
  public UILabel _HP_txt;
  public UILabel _DEF_txt;
  public UILabel _EVA_txt;
  public UILabel _REC_txt;

  public UISprite _TalismanSprite;

  public UILabel _TalismanName;
  public UILabel _TalismanName_2nd;
  public UI_SQUAD_PENDANTDESC()
  {
  }

  void OnEnable()
  {
    Init();
  }
  public void Init()
  {
    int playerIndex = MonoSingleton<UI_SQUAD>.instance.playerIndex;

    // A _talismanUID above -1 marks an equipped talisman; otherwise all the labels and the sprite
    // keep their previous values.
    if (MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._talismanUID > -1)
    {
      int UID = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetPlayer(playerIndex)._talismanUID;
      TalismanItem talisman = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetItems()[UID] as TalismanItem;
      int talismanID = talisman._talismanID;
      _TalismanName.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<TalismanTable>.instance.GetData()[talismanID]._name].desc;
      _HP_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[talismanID].hp.ToString();
      _DEF_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[talismanID].def.ToString();
      // The EVA label shows the table's cbt column and the REC label shows its agi column.
      _EVA_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[talismanID].cbt.ToString();
      _REC_txt.text = CSVLoader<TalismanStatTable>.instance.GetData()[talismanID].agi.ToString();
      // For example, talisman ID 7 gives pendant_7.
      _TalismanSprite.spriteName = "pendant_" + talismanID.ToString();
      _TalismanSprite.MakePixelPerfect();
    }


  }
}
