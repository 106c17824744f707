/*
 * Fills the PVE result screen each time it is enabled. Wave and score come from the ZombieWave and
 * Zombie singletons. For the four squad slots it shows the portrait, level and name from
 * UserDataMgr, with the name found through CharTable and GameTextTable. OnRecvCharacterALL
 * refreshes the levels and sets each XP bar from ExpTable thresholds. OnClickOK returns the lobby
 * to PVE mode.
 */
using UnityEngine;

public class LobbyPVEResultUI : MonoBehaviour
{
  public UILabel _score;
  public UILabel _wave;
  /// <summary>
  /// Element i shows squad slot i. The code uses indices 0 to 3, so each of these arrays needs four
  /// assigned entries.
  /// </summary>
  public UILabel[] _playerName  = new UILabel[4];
  public UILabel[] _playerLevel = new UILabel[4];
  public UISprite[] _playerPic = new UISprite[4];
  public UISprite[] _playerXP = new UISprite[4];
  
	void OnEnable ()
  {
    _wave.text = MonoSingleton<ZombieWave>.instance.waveLevel.ToString();
    _score.text = MonoSingleton<Zombie>.instance.lastScore.ToString();
    
    // The sprite name is "char_" followed by the slot's character id, e.g. id 12 gives "char_12".
    _playerPic[0].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID;
    _playerPic[1].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._charID;
    _playerPic[2].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._charID;
    _playerPic[3].spriteName = "char_" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._charID;
    
    _playerLevel[0].text = "Lv.0" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._level.ToString();
    _playerLevel[1].text = "Lv.0" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._level.ToString();
    _playerLevel[2].text = "Lv.0" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._level.ToString();
    _playerLevel[3].text = "Lv.0" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._level.ToString();
    
    // The name takes two lookups: character id to name_Id in CharTable, then name_Id to desc in
    // GameTextTable. nStrID is reused for each slot.
    int nStrID = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._charID].name_Id;
    
    _playerName[0].text = CSVLoader<GameTextTable>.instance.GetData()[nStrID].desc;
    
    nStrID = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._charID].name_Id;
    _playerName[1].text = CSVLoader<GameTextTable>.instance.GetData()[nStrID].desc;
    
    nStrID = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._charID].name_Id;
    _playerName[2].text = CSVLoader<GameTextTable>.instance.GetData()[nStrID].desc;
    
    nStrID = CSVLoader<CharTable>.instance.GetData()[MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._charID].name_Id;
    _playerName[3].text = CSVLoader<GameTextTable>.instance.GetData()[nStrID].desc;
  }
  
  private void OnClickOK()
  {
    MonoSingleton<LobbyScene>.instance.OnModeChange(LobbyScene.E_LOBBY_MODE.E_LOBBY_PVE);
  }
  
  /// <summary>
  /// Repeats the level labels from OnEnable and also sets the XP bars, which OnEnable leaves
  /// untouched.
  /// </summary>
  private void OnRecvCharacterALL()
  {
    _playerLevel[0].text = "Lv.0" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(0)._level.ToString();
    _playerLevel[1].text = "Lv.0" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(1)._level.ToString();
    _playerLevel[2].text = "Lv.0" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(2)._level.ToString();
    _playerLevel[3].text = "Lv.0" + MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(3)._level.ToString();
    
    for(int i=0; i<4; i++)
    {
      int nLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._level;
      
      // From level 40 up the bar is empty. Below that, the fill is the share of the way from this
      // level's threshold to the next, so nLevel + 1 is at most 40. Example: level 5 with 150 exp
      // and thresholds 100 and 200 gives (150-100)/(200-100) = 0.5.
      if(nLevel < 40)
      {
        // Exp is read into a float so the whole division is done in floating point.
        float nNowExp = MonoSingleton<UserDataMgr>.instance.userGameInfo.GetSlot(i)._exp;
        _playerXP[i].fillAmount = (nNowExp - CSVLoader<ExpTable>.instance.GetData()[nLevel].Exp) / ((float)CSVLoader<ExpTable>.instance.GetData()[nLevel + 1].Exp - (float)CSVLoader<ExpTable>.instance.GetData()[nLevel].Exp);
      }
      else
      {
        _playerXP[i].fillAmount = 0.0f;
      }
    }
  }
}
