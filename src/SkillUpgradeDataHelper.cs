using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;

public class SkillUpgradeDataHelper
{
    private static SkillUpgradeDataHelper instance;

    public static SkillUpgradeDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new SkillUpgradeDataHelper();
            return instance;
        }
    }

    /// <summary>
    /// Keyed by "level#grade": level 3 with grade 5 gives "3#5", and the '#' keeps 1#12 apart from
    /// 11#2.
    /// </summary>
    private Dictionary<string, SkillUpgrade> upgradeDic = new Dictionary<string, SkillUpgrade>();

    public void SetDataLoad()
    {
        List<SkillUpgradeData> list = SQLiteManager.Instance.GameDatabase.ReadTable<SkillUpgradeData>();
        if (list == null) return;

        upgradeDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            SkillUpgrade data = new SkillUpgrade();
            data.needItem[0] = new RewardSimpleData(list[i].need_item_01_type.ToEnum<RewardDataType>(), list[i].need_item_01_id, list[i].need_item_01_count, 0, 1);
            data.needItem[1] = new RewardSimpleData(list[i].need_item_02_type.ToEnum<RewardDataType>(), list[i].need_item_02_id, list[i].need_item_02_count, 0, 1);
            // A repeated level and grade pair makes Add throw.
            upgradeDic.Add(list[i].skill_level + "#" + list[i].hero_grade, data);
        }
    }

    /// <summary>
    /// Returns null for a pair the table does not have.
    /// </summary>
    public SkillUpgrade GetSkillUpgadeData(int skillLevel, int heroGrade)
    {
        SkillUpgrade data;
        upgradeDic.TryGetValue(skillLevel + "#" + heroGrade, out data);
        return data;
    }
}
