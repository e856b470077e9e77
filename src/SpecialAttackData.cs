using System.Collections.Generic;
using Script.Data;
using Script.Data.DNData;

/// <summary>
/// Boss special attacks by id, read from the BossSkillData table.
/// </summary>
public class SpecialAttackData
{
    private static SpecialAttackData instance;

    public static SpecialAttackData Instance
    {
        get
        {
            if (instance == null) instance = new SpecialAttackData();
            return instance;
        }
    }

    private Dictionary<int, SpecialAttackInfo> specialAttackDic = new Dictionary<int, SpecialAttackInfo>();

    public void SetDataLoad()
    {
        List<BossSkillData> list = SQLiteManager.Instance.GameDatabase.ReadTable<BossSkillData>();
        if (list == null) return;

        specialAttackDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            BossSkillData row = list[i];
            if (row == null) continue;
            SpecialAttackInfo info = new SpecialAttackInfo();
            info.index = row.id;
            info.type = (SpecialAttackType)row.special_attack_type;
            info.target = (SpecialAttackTarget)row.target;
            // count and skill_id stay as they are; the times, range and radius go through
            // IntToPermil.
            info.count = row.count;
            info.warningTime = row.warning_time.IntToPermil();
            info.cooltime = row.cool_time.IntToPermil();
            info.holdTime = row.hold_time.IntToPermil();
            info.range = row.range.IntToPermil();
            info.skillIndex = row.skill_id;
            info.monsterPrefabName = row.prefab_id.ToString();
            info.radius = row.radius.IntToPermil();
            // A repeated id makes Add throw.
            specialAttackDic.Add(row.id, info);
        }
    }

    /// <summary>
    /// Returns null for an unknown id.
    /// </summary>
    public SpecialAttackInfo GetSpecialAttack(int id)
    {
        SpecialAttackInfo info;
        specialAttackDic.TryGetValue(id, out info);
        return info;
    }
}
