/*
 * Loads PvP tier score ranges from the game database into pvpTierDic, and GetTier maps a score to
 * a tier by scanning those ranges in enumeration order.
 */
using static Constant.Resource;
using Script.Data.DNData;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PvPTierDataHelper
{
    private static PvPTierDataHelper instance;

    public static PvPTierDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PvPTierDataHelper();
            }
            return instance;
        }
    }

    public Dictionary<int, PvPTierInfo> pvpTierDic;

    /// <summary>
    /// A null table keeps the previous dictionary; null rows are skipped, and a repeated id makes
    /// Add throw.
    /// </summary>
    public void SetDataLoad()
    {
        var data = SQLiteManager.Instance.GameDatabase.ReadTable<PvPTierData>();
        if (data == null)
        {
            return;
        }
        var i = data.Count;
        if (pvpTierDic == null)
        {
            pvpTierDic = new Dictionary<int, PvPTierInfo>();
        }
        pvpTierDic.Clear();

        for (var j = 0; j < i; ++j)
        {
            if (data[j] == null)
            {
                continue;
            }

            var dic = new PvPTierInfo(data[j]);
            pvpTierDic.Add(dic.id, dic);
        }
    }

    /// <summary>
    /// Returns the 1-based position of the first range holding the score, cast to TierType, not the
    /// entry's id; for a score in the third range enumerated this gives (TierType)3, and no match
    /// gives Beginner.
    /// </summary>
    public TierType GetTier(int score)
    {
        var id = 1;
        using (var e = pvpTierDic.GetEnumerator())
        {
            while (e.MoveNext())
            {
                var minScore = e.Current.Value.minScore;
                var maxScore = e.Current.Value.maxScore;
                // A maxScore of 0 means no upper bound; both ends are inclusive.
                if (maxScore == 0)
                {
                    maxScore = int.MaxValue;
                }

                if (score >= minScore && score <= maxScore)
                {
                    return (TierType)id;
                }

                ++id;
            }
        }

        return TierType.Beginner;
    }
}
