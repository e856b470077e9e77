using System.Collections.Generic;
using Script.Data.DNData;

public class SkillDataManager
{
    private static SkillDataManager instance;

    public static SkillDataManager Instance
    {
        get
        {
            if (instance == null) instance = new SkillDataManager();
            return instance;
        }
    }

    /// <summary>
    /// skillDic holds one shared level-1 SkillInfo per id; GetSkill(id, level) builds a fresh one
    /// instead.
    /// </summary>
    public Dictionary<int, SkillInfo> skillDic = new Dictionary<int, SkillInfo>();
    private Dictionary<int, SkillData> skillRows = new Dictionary<int, SkillData>();

    public void SetDataLoad()
    {
        List<SkillData> list = SQLiteManager.Instance.GameDatabase.ReadTable<SkillData>();
        if (list == null) return;

        skillDic.Clear();
        skillRows.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            // A repeated id makes Add throw.
            skillRows.Add(list[i].id, list[i]);
            skillDic.Add(list[i].id, SkillInfo.Create(list[i]));
        }
    }

    public SkillInfo GetSkill(int id)
    {
        SkillInfo skill;
        skillDic.TryGetValue(id, out skill);
        return skill;
    }

    /// <summary>
    /// Each call returns a new instance, so setting skillLevel leaves the shared skillDic entry
    /// untouched; an unknown id gives null.
    /// </summary>
    public SkillInfo GetSkill(int id, int level)
    {
        SkillData row;
        if (!skillRows.TryGetValue(id, out row)) return null;
        SkillInfo skill = SkillInfo.Create(row);
        skill.skillLevel = level;
        return skill;
    }

    public List<SkillInfo> GetSkillListForTraining()
    {
        List<SkillInfo> list = new List<SkillInfo>();
        foreach (SkillData row in skillRows.Values)
        {
            // Only rows with get_training exactly 1 are included, and the shared skillDic
            // instances are returned.
            if (row.get_training == 1) list.Add(skillDic[row.id]);
        }
        return list;
    }
}
