/*
 * Drives the PVE battle lobby: starting or continuing waves, the player's current and previous
 * rank, a reward claim button, and the world rank list. Rank requests go out on a re-enable. The
 * replies are shown by the OnRecv handlers, which read the shared UserDataMgr.userGameInfo. Both
 * the start and continue buttons end in StartWave, which sets up mission 120 and the wave level
 * before moving to the next map. Continuing from beyond wave 1 costs gold, which is spent before
 * the wave starts.
 */
using UnityEngine;
using Jalvalio.Packet;

public class UIBattlePVE : MonoBehaviour
{
    /// <summary>
    /// Set when the panel is disabled, so the next enable refreshes the rank data. Because it
    /// starts false, the first enable sends no requests.
    /// </summary>
    private bool reset = false;

    public GameObject rewardPage;
    public GameObject worldPage;
    public GameObject friendPage;

    public UILabel score;
    public UILabel rank;
    public UILabel wave;
    public UILabel backRank;
    public UIImageButton rewardBtn;

    public UIGrid worldGrid;
    public GameObject gridItem;
    public UILabel txt_stageText;
    public UILabel txt_rankReward;
    public UILabel txt_rankFriends;
    public UILabel txt_rankWorld;
    public UILabel txt_myRank;
    public UILabel txt_myScore;
    public UILabel txt_myWave;
    public UILabel txt_rankReset;
    public UILabel txt_rankLimitTime;
    public UILabel txt_preSeasonRank;
    public UILabel txt_Rank;
    public UILabel txt_backBtn;
    public UILabel txt_getRewardBtn;
    public UILabel txt_preWaveLevel;

    public GameObject btnContinue;

    /// <summary>
    /// A positive forced level from GameOption wins. Otherwise pveWave is rounded down to the first
    /// wave of its block of ten: wave 25 gives 21, wave 30 gives 21, wave 10 gives 1, and wave 0
    /// gives 1 because integer division truncates toward zero.
    /// </summary>
    private int GetContinueWaveLevel()
    {
        if (MonoSingleton<GameOption>.instance.nWaveForceLavel > 0)
        {
            return MonoSingleton<GameOption>.instance.nWaveForceLavel;
        }

        int nWaveLevel = MonoSingleton<UserDataMgr>.instance.userGameInfo.pveWave;
        int nContinueWaveLevel = ((nWaveLevel - 1) / 10) * 10 + 1;
        return nContinueWaveLevel;
    }

    void OnEnable()
    {
        if (reset)
        {
            reset = false;

            // Four rank requests go out in this order. The reward button stays off until
            // OnRecvBackMyRankInfo finds an unclaimed previous rank.
            MonoSingleton<NordeRenProtocol>.instance.SendRankInfo(1, 3, 0, 1);

            MonoSingleton<NordeRenProtocol>.instance.SendRankInfo(1, 103, 0, 1);

            MonoSingleton<NordeRenProtocol>.instance.SendRankInfo(1, 0, 0, 20);

            MonoSingleton<NordeRenProtocol>.instance.SendRankInfo(1, 1, 0, 20);

            rewardBtn.isEnabled = false;
        }

        // Runs on every enable, so the continue label tracks the latest pveWave or forced level.
        txt_preWaveLevel.text = GetContinueWaveLevel().ToString();
    }

    void OnDisable()
    {
        reset = true;
    }

    /// <summary>
    /// The mission is set and ZombieWave reset before the level is written. nextMap comes last so
    /// it sees the new level.
    /// </summary>
    void StartWave(int nWaveLevel)
    {
        MonoSingleton<Zombie>.instance.SetMission(120);

        MonoSingleton<ZombieWave>.instance.reset();

        Zombie.Log("Click PVE Wave : " + nWaveLevel.ToString());

        MonoSingleton<ZombieWave>.instance.waveLevel = nWaveLevel;
        MonoSingleton<ZombieWave>.instance.nextMap();
    }

    void OnClickContinue()
    {
        int waveLevel = GetContinueWaveLevel();

        // The 2 gold are charged only when continuing past wave 1. With too little gold, the click
        // does nothing.
        int requireGold = 2;

        if (waveLevel > 1)
        {
            //  Check
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.gold < requireGold)
            {
                return;
            }

            // The consume request is sent and the wave starts at once. It does not wait for the
            // server's answer.
            MonoSingleton<NordeRenProtocol>.instance.SendUserItemConsume(E_NORDEREN_ITEM_USERDATA.E_ITEM_GOLD, requireGold);
        }   

        StartWave(waveLevel);
    }

    void OnClickStart()
    {
        StartWave(1);
    }

    void OnActiveReward(bool bActive)
    {
        rewardPage.SetActive(bActive);
    }

    void OnActiveWorldRank(bool bActive)
    {
        worldPage.SetActive(bActive);

        // The grid is repositioned on show so rows added while the page was hidden are laid out.
        if (bActive)
        {
            worldGrid.Reposition();
        }
    }

    void OnActiveFriendRank(bool bActive)
    {
        friendPage.SetActive(bActive);
    }

    void OnRecvRankInfo()
    {
        // DestroyImmediate removes the child right away, so childCount falls on each pass. A
        // deferred Destroy would leave the count unchanged and the loop would never end.
        while (worldGrid.transform.childCount > 0)
        {
            DestroyImmediate(worldGrid.transform.GetChild(0).gameObject);
        }

        foreach (RankInfoPacket.Rank _rank in MonoSingleton<UserDataMgr>.instance.userGameInfo.pveWorldRank)
        {
            GameObject _instance = NGUITools.AddChild(worldGrid.gameObject, gridItem);
            // Each row gets the shared total rank count along with its own rank entry.
            _instance.GetComponent<UIRankItem>().totalRank = MonoSingleton<UserDataMgr>.instance.userGameInfo.pveTotalRank;
            _instance.GetComponent<UIRankItem>().rankData = _rank;
        }

        worldGrid.Reposition();
    }

    void OnRecvMyRankInfo()
    {
        score.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.pveScore.ToString();

        // Ranks above 100 show as a share of the total with two decimals: rank 250 of 1000 shows
        // "0.25", and a total of 0 shows "0.00". Ranks from 1 to 100 show the number followed by
        // the txt_Rank suffix. Zero or below shows the bare number.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRank > 100)
        {
            float rankPer = 0;
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pveTotalRank > 0)
            {
                rankPer = (float)MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRank / (float)MonoSingleton<UserDataMgr>.instance.userGameInfo.pveTotalRank;
            }
            rank.text = string.Format("{0:F2}", rankPer);
        }
        else if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRank > 0)
        {
            rank.text = string.Format("{0}{1}", MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRank.ToString(), txt_Rank.text);
        }
        else
        {
            rank.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRank.ToString();
        }
    }

    void OnRecvBackMyRankInfo()
    {
        // Uses the same three display bands as OnRecvMyRankInfo, applied to the previous rank and
        // its total.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRankBack > 100)
        {
            float rankPer = 0;
            if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pveTotalRankBack > 0)
            {
                rankPer = (float)MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRankBack / (float)MonoSingleton<UserDataMgr>.instance.userGameInfo.pveTotalRankBack;
            }
            backRank.text = string.Format("{0:F2}", rankPer);
        }
        else if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRankBack > 0)
        {
            backRank.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRankBack.ToString() + txt_Rank.text;
        }
        else
        {
            backRank.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRankBack.ToString() ;
        }

        // The button turns on only when there was a previous rank and pveReward is still 0.
        if (MonoSingleton<UserDataMgr>.instance.userGameInfo.pveRankBack > 0 && MonoSingleton<UserDataMgr>.instance.userGameInfo.pveReward == 0)
        {
            rewardBtn.isEnabled = true;
        }
    }

    void OnClickReward()
    {
        // Sends the claim and disables the button at once, so a second click cannot send it again.
        MonoSingleton<NordeRenProtocol>.instance.SendUserData(1106, 0, 1);

        rewardBtn.isEnabled = false;
    }


    void TextSet()
    {
        // Each caption comes from a fixed id in the game text table.
        txt_stageText.text = CSVLoader<GameTextTable>.instance.GetData()[60099].desc;
        txt_rankReward.text = CSVLoader<GameTextTable>.instance.GetData()[60100].desc;
        txt_rankFriends.text = CSVLoader<GameTextTable>.instance.GetData()[60101].desc;
        txt_rankWorld.text = CSVLoader<GameTextTable>.instance.GetData()[60102].desc;
        txt_myRank.text = CSVLoader<GameTextTable>.instance.GetData()[60103].desc;
        txt_myScore.text = CSVLoader<GameTextTable>.instance.GetData()[60104].desc;
        txt_myWave.text = CSVLoader<GameTextTable>.instance.GetData()[60105].desc;
        txt_rankReset.text = CSVLoader<GameTextTable>.instance.GetData()[60106].desc;
        txt_rankLimitTime.text = CSVLoader<GameTextTable>.instance.GetData()[60107].desc;
        txt_preSeasonRank.text = CSVLoader<GameTextTable>.instance.GetData()[60108].desc;
        txt_Rank.text = CSVLoader<GameTextTable>.instance.GetData()[60109].desc;
        txt_backBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60060].desc;
        txt_getRewardBtn.text = CSVLoader<GameTextTable>.instance.GetData()[60110].desc;
        // Shows the raw pveWave, whereas OnEnable writes the rounded continue level into this same
        // label.
        txt_preWaveLevel.text = MonoSingleton<UserDataMgr>.instance.userGameInfo.pveWave.ToString();
    }
}
