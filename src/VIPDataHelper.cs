using System.Collections.Generic;
using Script.Data.DNData;

public class VIPDataHelper
{
    private static VIPDataHelper instance;

    public static VIPDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new VIPDataHelper();
            return instance;
        }
    }

    private Dictionary<int, VIP> vipDic = new Dictionary<int, VIP>();
    public MyVIP myVip = new MyVIP();

    public void SetDataLoad()
    {
        List<VipData> list = SQLiteManager.Instance.GameDatabase.ReadTable<VipData>();
        if (list == null) return;

        vipDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            VIP vip = new VIP();
            vip.level = list[i].vip_level;
            vip.exp = list[i].exp;
            // Keyed by VIP level; Add throws on a repeated level.
            vipDic.Add(vip.level, vip);
        }
    }

    public VIP GetVIP(int level)
    {
        VIP vip;
        // An unknown level gives null.
        vipDic.TryGetValue(level, out vip);
        return vip;
    }

    public VIP GetCurVIP()
    {
        // Null when curLevel is not in the table.
        return GetVIP(myVip.curLevel);
    }

    /// <summary>
    /// Stored as given; Refrash applies any level-ups the exp allows.
    /// </summary>
    public void SetMyVIP(int level, int exp)
    {
        myVip.curLevel = level;
        myVip.curExp = exp;
    }

    /// <summary>
    /// Raises the level while exp reaches the next level's threshold and stops at the first missing
    /// level; from level 0 with thresholds 100, 200 and 300, exp 250 gives level 2. Never lowers
    /// it.
    /// </summary>
    public void Refrash()
    {
        VIP next = GetVIP(myVip.curLevel + 1);
        while (next != null && myVip.curExp >= next.exp)
        {
            myVip.curLevel++;
            next = GetVIP(myVip.curLevel + 1);
        }
    }
}
