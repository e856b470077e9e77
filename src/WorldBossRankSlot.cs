/*
 * Fills one world boss ranking row from a WorldBossRankInfo. The name carries the level, and the
 * score is digit-grouped. Ranks 1 to 3 get a medal sprite and other ranks a localized label. The
 * hero icon is built from a temporary hero. Init also localizes the row once through its
 * LocalizeHelper.
 */
using UnityEngine;

public class WorldBossRankSlot : MonoBehaviour
{
    WorldBossRankInfo data;

    bool init;

    HeroIconHelper heroIcon;

    UILabel nameLab;
    UILabel scoreLab;
    UISprite rankSpr;
    UILabel rankLab;
    LocalizeHelper localHelper;

    void Init()
    {
        if (init)
            return;

        init = true;

        Transform tr = transform;
        heroIcon = tr.Find("HeroIcon").GetComponent<HeroIconHelper>();
        nameLab = tr.Find("Name").GetComponent<UILabel>();
        scoreLab = tr.Find("Score").GetComponent<UILabel>();
        rankSpr = tr.Find("Rank/Icon").GetComponent<UISprite>();
        rankLab = tr.Find("Rank/Label").GetComponent<UILabel>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void RenewSlot(WorldBossRankInfo info)
    {
        data = info;

        Init();

        nameLab.text = string.Format("Lv.{0} {1}", data.level, data.userName);
        // The n0 format groups thousands with no decimals, so 1234567 becomes 1,234,567 under an
        // English culture.
        scoreLab.text = data.score.ToString("n0");

        // Ranks 1 to 3 pick a medal sprite; a rank of 0 or below also enters this branch but
        // matches no case, so the sprite name stays as it was.
        if (data.rank <= 3)
        {
            rankSpr.enabled = true;
            rankLab.enabled = false;

            switch (data.rank)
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

            // Word 0 is a format string for the rank; for rank 12 its {0} is filled with 12.
            rankLab.text = string.Format(localHelper.GetWord(0), data.rank);
        }

        // A temporary hero built from base data gets the ranker's level, grade, strength and
        // transcend, so the icon shows their hero. heroId must be a key of heroDic.
        Hero temphero = HeroDataHelper.Instance.heroDic[data.heroId].tempHero();
        temphero.curLevel = data.heroLevel;
        temphero.curGrade = data.heroGrade;
        temphero.curStrength = data.heroStrength;
        temphero.curTranscend = data.heroTranscend;

        heroIcon.Invalidate(temphero);
    }
}
