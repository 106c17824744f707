/*
 * Fills the mission panel from CSV tables, using the map ID and mission type ID held by Zombie.
 * The map theme picks the sprite and the location name. The mission type row supplies the text IDs
 * for the title and the task, plus a reward ID that is resolved to gold and experience.
 */
using UnityEngine;

public class UI_LOBBY_MissionInfo : MonoBehaviour {

    public UISprite _MapSprite;

    public UILabel _Location_txt;
    public UILabel _Mission_txt;
    public UILabel _Task_txt;
    public UILabel _Reward_txt;

    public void SetMissionInfo(Zombie.MISSION_LEVEL level)
    {
        string MapImageName = string.Empty;
        string MapName = string.Empty;

        // Themes 1–4 are handled; any other theme leaves both strings as set just above.
        switch(CSVLoader<MissionMapTable>.instance.GetData()[Zombie.instance._CurMissionMapID].MapTheme)
        {
            case 1:
                MapImageName = "map1_1";
                MapName = "NEVADA";
                break;
            case 2:
                MapImageName = "map2_1";
                MapName = "GOLDEN BRIGE";
                break;
            case 3:
                MapImageName = "map3_1";
                MapName = "LA";
                break;
            case 4:
                MapImageName = "map4_2";
                MapName = "SAN DIEGO";
                break;                
        }

        _MapSprite.spriteName = MapImageName;
        _Location_txt.text = MapName;

        // The type row holds text IDs, and GameTextTable turns each ID into display text.
        _Mission_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<MissionTypeTable>.instance.GetData()[Zombie.instance._CurMissionTypeID].TypeText].desc;
        _Task_txt.text = CSVLoader<GameTextTable>.instance.GetData()[CSVLoader<MissionTypeTable>.instance.GetData()[Zombie.instance._CurMissionTypeID].TypeDescText].desc;

        // For example, a reward row with Money 100 and Exp 20 is shown as "[100 GOLD][20 EXP]".
        int nRewardID = CSVLoader<MissionTypeTable>.instance.GetData()[Zombie.instance._CurMissionTypeID].Reward;
        _Reward_txt.text = string.Format("[{0} GOLD][{1} EXP]", 
            CSVLoader<RandomMissionRewardTable>.instance.GetData()[nRewardID].Money,
            CSVLoader<RandomMissionRewardTable>.instance.GetData()[nRewardID].Exp);
    }
	
}
