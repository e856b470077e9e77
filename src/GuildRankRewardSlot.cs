/*
 * Draws one reward row in two modes that share widgets. InvaildateGuild reads condition1 as a rank
 * (a medal for 1 to 3, text otherwise) and shows the first reward entry; InvaildateIndividual
 * reads condition1 as a score and shows the second. Each mode calls Init first, so either one may
 * be the first call.
 */
using UnityEngine;
using UI.Helper;

public class GuildRankRewardSlot : MonoBehaviour 
{
    // Display
    UISprite rankSpr;
    UILabel rankLab;
    UILabel scoreLab;
    RewardIconHelper rewardIcon;

    // Helper
    LocalizeHelper localHelper;
    bool init;

    void Init()
    {
        if (init)
        {
            return;
        }
        init = true;

        Transform tr = transform;
        rankSpr = tr.Find("Rank/Icon").GetComponent<UISprite>();
        rankLab = tr.Find("Rank/Rank").GetComponent<UILabel>();
        scoreLab = tr.Find("Score").GetComponent<UILabel>();
        rewardIcon = tr.Find("Reward").GetComponent<RewardIconHelper>();

        localHelper = GetComponent<LocalizeHelper>();

        localHelper.Localize();
    }

    // Data
    public void InvaildateGuild(Reward data)
    {
        Init();

        // Same rank split as GuildRankHelper; values of 0 or below also reach the switch and keep
        // the old sprite name.
        if (data.condition1 <= 3)
        {
            rankSpr.enabled = true;
            rankLab.enabled = false;

            switch(data.condition1)
            {
                case 1:
                    rankSpr.spriteName = "ui_mark_ranking_1st";
                    break;

                case 2:
                    rankSpr.spriteName = "ui_mark_ranking_2nd";
                    break;

                case 3:
                    rankSpr.spriteName = "ui_mark_ranking_3rd";
                    break;
            }
        }
        else
        {
            rankSpr.enabled = false;
            rankLab.enabled = true;

            rankLab.text = string.Format(localHelper.GetWord(0), data.condition1);
        }

        rewardIcon.Invalidate( data.rewardData[0] );
    }

    public void InvaildateIndividual(Reward data)
    {
        Init();

        // n0 adds group separators and no decimals, so 12500 shows as 12,500 under an en-US
        // culture, followed by a newline and localized word 0.
        scoreLab.text = string.Format("{0:n0}\n{1}", data.condition1, localHelper.GetWord(0));
        // Individual rows read index 1 of rewardData, while guild rows read index 0.
        rewardIcon.Invalidate( data.rewardData[1] );
    }

}
