using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;

public class BedDataHelper
{
    private static BedDataHelper instance;

    public static BedDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new BedDataHelper();
            return instance;
        }
    }

    public Dictionary<int, BedInfo> bedDic = new Dictionary<int, BedInfo>();
    public int firstBedId;
    public int lastBedId;

    public void SetDataLoad()
    {
        List<BedData> list = SQLiteManager.Instance.GameDatabase.ReadTable<BedData>();
        // A missing table keeps the previously loaded beds.
        if (list == null) return;

        bedDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            BedInfo bed = new BedInfo();
            bed.needLevel = list[i].need_level;
            bed.reward = new RewardSimpleData(list[i].reward_type.ToEnum<RewardDataType>(), list[i].reward_id, list[i].reward_num, list[i].reward_option, 1);
            bed.maxRewardNum = list[i].max_reward_num;
            bed.rewardTime = list[i].reward_time;
            bed.nameId = list[i].name_id;
            // These are the ids of the first and last loaded rows in table order, not the lowest
            // and highest ids.
            if (bedDic.Count == 0) firstBedId = list[i].id;
            lastBedId = list[i].id;
            // A repeated id throws and stops the load partway, after the dictionary was cleared.
            bedDic.Add(list[i].id, bed);
        }
    }
}
