/*
 * Fills a ranking row from a WorldRankingInfo and a zero-based rank. The top three use ranker
 * sprites and the rest a text rank shown one higher. The contribution is written raw for world
 * boss rows and with two decimals and a percent sign otherwise.
 */
using UnityEngine;

public class WorldBossRankingHelper : MonoBehaviour
{
    private static readonly string[] RANKER_SPRITENAME = new string[] { "ranker1", "ranker2", "ranker3" };

    public bool isWorldboss = false;

    UISprite rankSpr;
    UILabel rankLab;
    UILabel nameLab;
    UILabel contributeLab;

    bool init;

    void Init()
    {
        if (init)
            return;

        init = true;

        Transform tr = transform;
        rankSpr = tr.Find("Ranker").GetComponent<UISprite>();
        rankLab = tr.Find("Rank").GetComponent<UILabel>();
        nameLab = tr.Find("Name").GetComponent<UILabel>();
        contributeLab = tr.Find("Contribute").GetComponent<UILabel>();
    }

    public void Invalidate(WorldRankingInfo wri, int rank)
    {
        Init();

        // The rank is zero-based: 0 to 2 index RANKER_SPRITENAME, and rank 3 is displayed as "4위".
        if (rank < 3)
        {
            rankSpr.enabled = true;
            rankLab.enabled = false;
            rankSpr.spriteName = RANKER_SPRITENAME[rank];
        }
        else
        {
            rankSpr.enabled = false;
            rankLab.enabled = true;
            rankLab.text = string.Format("{0}위", (rank + 1));
        }

        nameLab.text = wri.name;
        // Otherwise the value is rounded to two decimals with a percent sign, so 12.3456 shows as
        // 12.35%.
        if (isWorldboss)
            contributeLab.text = wri.percent.ToString();
        else
            contributeLab.text = string.Format("{0:0.00}%", wri.percent);
    }
}
