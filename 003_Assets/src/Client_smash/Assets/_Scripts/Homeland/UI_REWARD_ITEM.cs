/*
 * Shows one achievement row: its title, its progress toward a target count, its reward icons and
 * amounts, and which of three groups is visible for the claim state. Assigning info does all of
 * this setup from AchievementTable and the user's play data. It also stores the id that
 * OnClickReward later sends to the server.
 */
using UnityEngine;

public class UI_REWARD_ITEM : MonoBehaviour {
    public GameObject _Info_Object;
    public GameObject _Btn_Reward_Object;
    public UILabel _ProgressText;
    public UISprite _ProgressGauge;
    public UILabel _Title;
    public UISprite[] _RewardSprites;
    public UILabel[] _RewardCount;

    private int _achievementID;

    // Button, Text First Child Killcount Second GT
    public GameObject[] group;

    public AchievementInfo info
    {
        // The setter only deactivates group entries, so it relies on all three starting active; in
        // each claim state exactly one stays on.
        set
        {
            int achievementID = value.achievementID;
            _achievementID = achievementID;

            int gameInfoDataCode;
            int gameDataID;

            if (!value.complete) { // 동기화해서 완료로 표시할 수도 있지만 우선은 임시로 리턴에서 체크함
                group[1].SetActive(false); // Reward Button Discable
                group[2].SetActive(false);
                gameDataID = CSVLoader<AchievementTable>.instance.GetData()[achievementID].gameDataID;
                // Progress caps at the target. With 3 of 10 the text reads "3 / 10" and the gauge
                // is 0.3, while 12 of 10 shows "10 / 10" with a full gauge.
                if (MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[gameDataID] < CSVLoader<AchievementTable>.instance.GetData()[achievementID].targetCount) {
                    _ProgressText.text = string.Format("{0} / {1}", MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[gameDataID].ToString(), CSVLoader<AchievementTable>.instance.GetData()[achievementID].targetCount.ToString());
                    _ProgressGauge.fillAmount = (float)MonoSingleton<UserDataMgr>.instance.userGameInfo.playData[gameDataID] / (float)CSVLoader<AchievementTable>.instance.GetData()[achievementID].targetCount;
                }
                else {
                    _ProgressText.text = string.Format("{0} / {1}", CSVLoader<AchievementTable>.instance.GetData()[achievementID].targetCount.ToString(), CSVLoader<AchievementTable>.instance.GetData()[achievementID].targetCount.ToString());
                    _ProgressGauge.fillAmount = 1;
                }
            }
            else if (!value.reward) {
                group[0].SetActive(false); // Kill Count Disable
                group[2].SetActive(false);
            }
            else
            {
                group[0].SetActive(false); // Kill Count Disable
                group[1].SetActive(false); // Reward Button Disable
            }

            // If the title lookup throws, only "Error" is logged, the title text stays as it was,
            // and the rest of the setup still runs.
            try
            {
                gameInfoDataCode = CSVLoader<AchievementTable>.instance.GetData()[achievementID].ConditionID;
                _Title.text = CSVLoader<GameTextTable>.instance.GetData()[gameInfoDataCode].desc;
            }
            catch
            {
                Debug.Log("Error");
            }

            // A rewardCash above zero selects the reward_gold sprite and the rewardCash count.
            // Otherwise the row shows reward_bucks with rewardGold. The same test runs for every
            // sprite and label, so they all show one reward.
            foreach (UISprite spr in _RewardSprites)
            {
                if (CSVLoader<AchievementTable>.instance.GetData()[achievementID].rewardCash > 0)
                {
                    spr.spriteName = "reward_gold";
                }
                else
                {
                    spr.spriteName = "reward_bucks";
                }
            }
            foreach (UILabel lbl in _RewardCount)
            {
                if (CSVLoader<AchievementTable>.instance.GetData()[achievementID].rewardCash > 0)
                {
                    lbl.text = string.Format("{0} X ", CSVLoader<AchievementTable>.instance.GetData()[achievementID].rewardCash.ToString());
                }
                else
                {
                    lbl.text = string.Format("{0} X ", CSVLoader<AchievementTable>.instance.GetData()[achievementID].rewardGold.ToString());
                }
            }

            //패널 컴포넌트가 있으면 제거
            if (gameObject.GetComponent<UIPanel>())
            {
                Destroy(gameObject.GetComponent<UIPanel>());
            }
        }
    }

    void OnEnable() {
    }

    public void OnClickReward() {
        MonoSingleton<NordeRenProtocol>.instance.SendPointShop(33);
        // Sends point shop request 33 before the reward request for the stored id. _achievementID
        // is set only by the info setter, so info must be assigned first.
        MonoSingleton<NordeRenProtocol>.instance.SendUserAchievementReward(_achievementID, 1);
    }

    private void TextSet() {
    }
}
