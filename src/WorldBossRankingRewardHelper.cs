/*
 * One row of the world boss ranking reward list. RenewSlot binds the widgets once, stores the
 * Reward and redraws it. The first three ranks show a medal sprite, and other ranks show a single
 * rank or a rank range in text, together with the count of the first reward entry.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

public class WorldBossRankingRewardHelper : MonoBehaviour
{
    Reward data;
    bool init = false;

    UISprite rankSpr;
    UILabel rankLab;
    UILabel rewardCountLab;

    LocalizeHelper localHelper;

    void Init()
    {
        if (init)
        {
            return;
        }
        init = true;

        Transform tr = transform;

        rankSpr = tr.Find("RankIcon").GetComponent<UISprite>();
        rankLab = tr.Find("RankLab").GetComponent<UILabel>();
        rewardCountLab = tr.Find("RewardCount").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void RenewSlot(Reward data)
    {
        Init();

        this.data = data;

        Invalidate();
    }

    void Invalidate()
    {
        // condition1 is the first rank of the tier. Rank 3 or better uses the sprite and hides the
        // label.
        if (data.condition1 <= 3)
        {
            rankSpr.enabled = true;
            rankLab.enabled = false;

            switch (data.condition1)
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

            int high = data.condition1;
            int low = data.condition2;

            // Equal bounds show one rank, for example 4. Ranks 11 and 50 instead pass "11~\n50"
            // into word 0, which puts the range on two lines.
            if (high == low)
            {
                rankLab.text = string.Format(localHelper.GetWord(0), high);
            }
            else
            {
                rankLab.text = string.Format(localHelper.GetWord(0), string.Format("{0}~\n{1}", high, low));
            }
        }

        // Only the first reward entry's count is displayed.
        rewardCountLab.text = data.rewardData[0].count.ToString();
    }
}
