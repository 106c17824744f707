/*
 * Fills one ranking row from a RankInfoPacket.Rank: nickname, point score, rank text and a badge
 * sprite. Ranks 1, up to 20 and up to 100 get fixed badges, and lower ranks get a percentile badge
 * against totalRank. The rankData setter reads totalRank when it runs, so totalRank must be set
 * first.
 */
using UnityEngine;
using Jalvalio.Packet;

public class UIRankItem : MonoBehaviour 
{
    public UILabel nickName;
    public UILabel score;
    public UISprite mark;
    public UILabel rank;


    public RankInfoPacket.Rank rankData
    {
        set
        {
            nickName.text = value.getNickname();
            score.text = value.getPoint().ToString();

            // Ranks 1 to 3 get an ordinal suffix; any other rank shows the bare number, for
            // example 4 becomes "4".
            if (value.getRank() == 1)
                rank.text = "1st";
            else if (value.getRank() == 2)
                rank.text = "2nd";
            else if (value.getRank() == 3)
                rank.text = "3rd";
            else
                rank.text = value.getRank().ToString();

            //1등, 상위 20 위, 상위 21 ~ 100, 상위 1% 나머지, 상위 5%, 상위 10%, 상위 20%, 상위 30%, 상위 40%,상위 60%, 상위 80%, 상위 81% ~ 
            if( value.getRank() == 1 )
            {
                mark.spriteName = "PVP_rank1_s";
            }
            else if( value.getRank() <= 20 )
            {
                mark.spriteName = "PVP_rank2_s";
            }
            else if( value.getRank() <= 100 )
            {
                mark.spriteName = "PVP_rank3_s";
            }
            else
            {
                // With 100 or fewer entries no rank past 100 has a percentile, so it keeps the
                // rank3 badge.
                if( _totalRank > 100 )
                {
                    // Example: rank 150 of 10000 gives 1.5 percent, which fails the 1 percent test
                    // and gets the rank5 badge.
                    float percent = (float)(value.getRank() / (float)_totalRank) * 100.0f;
                    if( percent <= 1.0f )
                        mark.spriteName = "PVP_rank4_s";
                    else if( percent <= 5.0f )
                        mark.spriteName = "PVP_rank5_s";
                    else if( percent <= 10.0f )
                        mark.spriteName = "PVP_rank6_s";
                    else if( percent <= 20.0f )
                        mark.spriteName = "PVP_rank7_s";
                    else if( percent <= 30.0f )
                        mark.spriteName = "PVP_rank8_s";
                    else if( percent <= 40.0f )
                        mark.spriteName = "PVP_rank9_s";
                    else if( percent <= 60.0f )
                        mark.spriteName = "PVP_rank10_s";
                    else if( percent <= 80.0f )
                        mark.spriteName = "PVP_rank11_s";
                    else
                        mark.spriteName = "PVP_rank12_s";
                }
                else
                {
                    mark.spriteName = "PVP_rank3_s";
                }
            }
        }
    }

    /// <summary>
    /// Defaults to 1, so the percentile branch stays off until a total above 100 is set.
    /// </summary>
    private int _totalRank = 1;
    public int totalRank
    {
        set
        {
            _totalRank = value;
        }
    }
}
