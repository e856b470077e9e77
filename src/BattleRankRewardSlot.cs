/*
 * Displays one rank bracket of a reward table: two reward icons plus either a medal sprite or rank
 * text. Invaildate runs the one-time Init, fills both icons and picks the rank display from
 * condition1 and condition2.
 */
using Script;
using Script.Data;
using UI.Helper;
using UnityEngine;

public class BattleRankRewardSlot : MonoBehaviour
{
    private UIGrid rewardGrid;
    private UI.Helper.RewardIconHelper[] reward = new RewardIconHelper[2];

    private UISprite rankSpr;
    private UILabel rankLab;

    private readonly string[] RANKER_SPRITENAME = new string[]
    {
        "ui_mark_ranking_1st", "ui_mark_ranking_2nd", "ui_mark_ranking_3rd"
    };

    private bool isInit;

    private void Init()
    {
        if (this.isInit)
        {
            return;
        }

        this.isInit = true;

        var t = transform;
        for (var i = 0; i < 2; i++)
        {
            this.reward[i] = t.Find(string.Format("Grid/{0}", i)).GetComponent<RewardIconHelper>();
        }

        this.rewardGrid = t.Find("Grid").GetComponent<UIGrid>();

        this.rankSpr = t.Find("RankImg").GetComponent<UISprite>();
        this.rankLab = t.Find("RankText").GetComponent<UILabel>();
    }

    public void Invaildate(Reward data)
    {
        this.Init();

        for (var i = 0; i < 2; i++)
        {
            this.reward[i].Invalidate(data.rewardData[i]);
        }

        this.rewardGrid.repositionNow = true;

        // Ranks 1 to 3 use a medal sprite at index condition1 - 1, so rank 2 picks index 1. For
        // this, condition1 must be at least 1.
        if (data.condition1 < 4)
        {
            this.rankSpr.enabled = true;
            this.rankLab.enabled = false;
            this.rankSpr.spriteName = this.RANKER_SPRITENAME[data.condition1 - 1];
        }
        else
        {
            this.rankSpr.enabled = false;
            this.rankLab.enabled = true;

            // For higher ranks, a single rank shows one formatted word 90474. A range such as 4 to
            // 10 shows both ends on separate lines with a tilde between them.
            if (data.condition1 == data.condition2)
            {
                this.rankLab.text = string.Format(LocalizationData.Instance.GetWord(90474), data.condition1);
            }
            else
            {
                this.rankLab.text = string.Format("{0}\n~\n{1}",
                    string.Format(LocalizationData.Instance.GetWord(90474), data.condition1),
                    string.Format(LocalizationData.Instance.GetWord(90474), data.condition2));
            }
        }
    }
}
