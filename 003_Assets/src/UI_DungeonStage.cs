/*
 * Sets up a dungeon stage-select screen whose buttons each carry a mission ID. Each time the
 * screen is enabled, a button is unlocked only when the mission before it is cleared or has no
 * table entry. Unlocked buttons get sprites with or without a "_clear" suffix, depending on
 * whether they hold the current mission. Clicking a stage records its mission and starts loading a
 * scene.
 */
using UnityEngine;

public class UI_DungeonStage : MonoBehaviour
{
    

    #region Unity_Public_Variable_Fields

    public GameObject[] arrStage;

    #endregion

    #region Unity_Private_Variable_Fields

    /// <summary>
    /// Starts true so the first enable refreshes the buttons; OnDisable sets it back to true, so
    /// every later enable refreshes them too.
    /// </summary>
    private bool reset = true;
    #endregion


    #region Unity_Functions

    void OnEnable()
    {
        if (reset)
        {
            reset = false;
            OnRecvMissionInfo();
        }

    }

    void OnDisable()
    {
        reset = true;
    }

    /// <summary>
    /// A button is locked when mission ID-1 is in MissionTable but the user's missionList lacks it
    /// or stores 0. For example, with ID 3 and missionList[2] == 0, the button stays disabled. An
    /// ID whose predecessor is not in the table, such as the first mission, counts as unlocked.
    /// </summary>
    void OnRecvMissionInfo()
    {
        foreach (GameObject button in arrStage)
        {
            ButtonCommand _battonCommand = button.GetComponent<ButtonCommand>();
            int iMisssonID = _battonCommand.command;
            bool isClear = true;
            button.GetComponent<UIImageButton>().enabled = true;
            button.GetComponent<UIImageButton>().enabled = false;
            if (CSVLoader<MissionTable>.instance.GetData().ContainsKey(iMisssonID - 1))
            {
                if (MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList.ContainsKey(iMisssonID - 1))
                {

                    if (MonoSingleton<UserDataMgr>.instance.userGameInfo.missionList[iMisssonID - 1] == 0)
                    {
                        isClear = false;
                    }
                }

                else
                {
                    isClear = false;
                }
            }
            else
            {
                isClear = true;
            }

            if (isClear)
            {
                button.GetComponent<UIImageButton>().enabled = true;

                // Boss buttons keep their sprites as they are; only regular stages switch sprite
                // variants.
                if (button.GetComponent<UIImageButton>().normalSprite.Contains("boss") == false)
                {


                    // The current mission's button shows sprites without "_clear", and other
                    // unlocked buttons show "_clear" ones. The Contains checks keep repeated
                    // refreshes from stacking or over-stripping the suffix.
                    if (iMisssonID == MonoSingleton<Zombie>.instance.GetMission())
                    {

                        if (button.GetComponent<UIImageButton>().normalSprite.Contains("clear"))
                        {
                            button.GetComponent<UIImageButton>().normalSprite = button.GetComponent<UIImageButton>().normalSprite.Replace("_clear", string.Empty);
                            button.GetComponent<UIImageButton>().pressedSprite = button.GetComponent<UIImageButton>().pressedSprite.Replace("_clear", string.Empty);
                            button.GetComponent<UIImageButton>().hoverSprite = button.GetComponent<UIImageButton>().hoverSprite.Replace("_clear", string.Empty);
                        }

                    }
                    else
                    {
                        if (button.GetComponent<UIImageButton>().normalSprite.Contains("clear") == false)
                        {
                            button.GetComponent<UIImageButton>().normalSprite = button.GetComponent<UIImageButton>().normalSprite + "_clear"; ;
                            button.GetComponent<UIImageButton>().pressedSprite = button.GetComponent<UIImageButton>().pressedSprite + "_clear";
                            button.GetComponent<UIImageButton>().hoverSprite = button.GetComponent<UIImageButton>().hoverSprite + "_clear";
                        }

                    }


                }
            }
        }
    }
    void OnClickStage(GameObject obj)
    {
        ButtonCommand _battonCommand = obj.GetComponent<ButtonCommand>();
        // The mission is stored before the lookup below, which reads it back through GetMission.
        MonoSingleton<Zombie>.instance.SetMission(_battonCommand.command);


        LoadingScene.instance.nextScene = CSVLoader<MapTable>.instance.GetData()[CSVLoader<MissionTable>.instance.GetData()[MonoSingleton<Zombie>.instance.GetMission()].mapID].prefabPath;
        // This fixed scene name replaces the map prefab path from the line above, so it is the
        // value in place when run is called.
        LoadingScene.instance.nextScene = "game_Test";
        LoadingScene.instance.run(false);

    }
    #endregion
}
