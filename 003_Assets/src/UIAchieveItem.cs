/*
 * Fills one achievement row from an AchievementInfo and lets the player claim its reward. The info
 * setter stores the achievement id and chooses which of the three group objects stay visible. It
 * also builds the progress text and gauge by comparing the player's play data with the achievement
 * table's target count, and loads the title and description texts from the game text table. Reward
 * labels, icons and counts come from the table's cash reward, or from its gold reward when there
 * is no cash. OnClickReward reuses the id stored by the setter, so the setter must have run before
 * a click.
 */
using UnityEngine;
using Jalvalio.Packet;

public class UIAchieveItem : MonoBehaviour {

    public UILabel title;
    public UILabel titleDesc;
    public UILabel conditionDesc;
    public UILabel condition;
    public UISprite conditionGage;
    public UILabel[] rewardName;
    public UILabel[] rewaedCount;
    public UISprite[] rewaedIcon;
    public UIImageButton rewardButton;

    /// <summary>
    /// The setter only ever deactivates group objects and never activates one, so which state shows
    /// depends on all three groups starting active in the row.
    /// </summary>
    public AchievementInfo info
    {
        set
        {
            int _Achievementid = value.achievementID;
			_achievementID = _Achievementid;
            // Incomplete achievements keep only group 0. Complete but unrewarded ones keep group
            // 1, and rewarded ones keep group 2.
            if (value.complete == false)
            {
                group[1].SetActive(false);
                group[2].SetActive(false);

                int _gamedataId = CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].gameDataID;
                // Below the target, the row shows the real progress. For example, play data 3
                // against a target of 10 gives "3/10" and a gauge of 0.3.
                if (MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[_gamedataId] < CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].targetCount)
                {
                    condition.text = string.Format("{0}/{1}",
                        MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[_gamedataId].ToString(),
                        CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].targetCount.ToString());

                    // The float cast keeps the division from being done in integers, which would
                    // give 0 for any value below the target.
                    conditionGage.fillAmount = MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[_gamedataId] / (float)CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].targetCount;

                }
                else
                {
                    // At or past the target, the count is capped, so 12 against a target of 10
                    // shows "10/10" with a full gauge.
                    condition.text = string.Format("{0}/{1}",
                     CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].targetCount.ToString(),
                     CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].targetCount.ToString());

                    conditionGage.fillAmount = 1;
                }
            }
            else
            {
                if (value.reward == false)
                {
                    group[0].SetActive(false);
                    group[2].SetActive(false);
                }
                else
                {
                    group[0].SetActive(false);
                    group[1].SetActive(false);
                }
            }


            int textId = 0;

            // Any failed table lookup in this block logs "Error" and skips the rest. Labels set
            // before the failing line keep their new text, and the ones after keep their old text.
            try
            {
                textId = CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].titleID;
                title.text = CSVLoader<GameTextTable>.instance.GetData()[textId].desc;

                textId = CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].titleDescID;
                titleDesc.text = CSVLoader<GameTextTable>.instance.GetData()[textId].desc;
                // Puts titleDesc just right of the title: the title's x plus its rounded drawn
                // width plus a 5-unit gap. For example, a relative width of 4 at scale 20 gives an
                // offset of 85.
                titleDesc.transform.localPosition = title.transform.localPosition + new Vector3(Mathf.RoundToInt(title.relativeSize.x * title.transform.localScale.x) + 5,0,0);
                
                textId = CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].ConditionID;
                conditionDesc.text = CSVLoader<GameTextTable>.instance.GetData()[textId].desc;

            }
            catch
            {
                Debug.Log("Error");
            }

            // All three reward loops use the same test, rewardCash > 0, so the name, icon and
            // count always describe the same currency.
            foreach (UILabel rewardLabel in rewardName)
            {
                if (CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].rewardCash > 0)
                {
                    rewardLabel.text = "Z-BAR";
                }
                else
                    rewardLabel.text = "BUCKS";
            }

            foreach (UISprite icon in rewaedIcon)
            {
                if (CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].rewardCash > 0)
                {
                    icon.spriteName = "reward_gold";
                }
                else
                    icon.spriteName = "reward_bucks";
            }


            foreach (UILabel label in rewaedCount)
            {
                if (CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].rewardCash > 0)
                {
                    // With no cash reward, the count shows rewardGold as it stands, even when that
                    // value is 0.
                    label.text = CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].rewardCash.ToString();
                }
                else
                    label.text = CSVLoader<AchievementTable>.instance.GetData()[_Achievementid].rewardGold.ToString();

            }

            // Removes a UIPanel on this row, if one is present, once the row has been filled.
            if(this.gameObject.GetComponent<UIPanel>())
            {
                Destroy(this.gameObject.GetComponent<UIPanel>());
            }
        }
    }

    /// <summary>
    /// Indices 0, 1 and 2 are used by the info setter, so the array needs at least three entries.
    /// </summary>
    public GameObject[] group;

    void OnEnable()
    {

        TextSet();
    }

    /// <summary>
    /// Sends point shop request 33 first, then the reward claim for the stored achievement id with
    /// a count of 1.
    /// </summary>
    void OnClickReward()
    {

        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(33);
        MonoSingleton<NordeRenProtocol>.instance.SendUserAchievementReward(_achievementID, 1);
    }

    private int _achievementID;
    #region Unity_Functions
    #endregion


    public UILabel txt_playReward;
    public UILabel txt_completeReward;
    public UILabel txt_reward;
    public UILabel txt_rewardGet;
    /// <summary>
    /// Three of the four captions share text id 60123. Only txt_rewardGet uses 60124.
    /// </summary>
    void TextSet()
    { 
        txt_playReward.text = CSVLoader<GameTextTable>.instance.GetData()[60123].desc;
        txt_reward.text = CSVLoader<GameTextTable>.instance.GetData()[60123].desc;
        txt_rewardGet.text = CSVLoader<GameTextTable>.instance.GetData()[60124].desc;
        txt_completeReward.text = CSVLoader<GameTextTable>.instance.GetData()[60123].desc;
        
    }
}
