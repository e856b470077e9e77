/*
 * Renders one row of the previous-season leaderboard from a BeforeRankInfo. RenewHelper, called by
 * RankingFamePopup's list view, caches the child widgets once, stores the row and type, and
 * redraws.
 */
using UnityEngine;

public class RankingFameHelper : MonoBehaviour
{
    private UISprite rankSpr;
    private UILabel rankLab;
    private UITexture profileTex;
    private UILabel nameLab;
    private UILabel pointLab;

    private RankingBoardWindow.RankingType curType;
    RankingFamePopup.BeforeRankInfo data;

    private bool init;

    /// <summary>
    /// The init flag limits the child lookup to the first RenewHelper call.
    /// </summary>
    private void Init()
    {
        if (init == true)
            return;

        init = true;

        Transform helperTr = transform;
        rankSpr = helperTr.Find("Rank/Icon").GetComponent<UISprite>();
        rankLab = helperTr.Find("Rank/Label").GetComponent<UILabel>();
        profileTex = helperTr.Find("Profile").GetComponent<UITexture>();
        nameLab = helperTr.Find("Name").GetComponent<UILabel>();
        pointLab = helperTr.Find("Value").GetComponent<UILabel>();
    }

    public void RenewHelper(RankingFamePopup.BeforeRankInfo data, RankingBoardWindow.RankingType type)
    {
        Init();
        curType = type;
        this.data = data;
        Invalidate();
    }

    private void Invalidate()
    {
        ((int)data.rank).SetRank(rankSpr, rankLab);
        profileTex.ItemIcon(data.leaderHeroId);
        nameLab.text = string.Format("Lv.{0} {1}", data.level, data.name);
        // A point value of exactly 0 shows a fixed localized word instead of a formatted score.
        pointLab.text = (data.point == 0) ? LocalizationData.Instance.GetWord(90255) : RankingBoardUIManager.Instance.ToStringFromScore(curType, data.point);
    }
}
