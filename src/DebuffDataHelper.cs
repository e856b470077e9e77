using System.Collections.Generic;
using Script.Data.DNData;

public class DebuffDataHelper
{
    private static DebuffDataHelper instance;

    public static DebuffDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new DebuffDataHelper();
            return instance;
        }
    }

    private Dictionary<int, Debuff> debuffDic = new Dictionary<int, Debuff>();

    public void SetDataLoad()
    {
        List<DebuffData> list = SQLiteManager.Instance.GameDatabase.ReadTable<DebuffData>();
        // A failed read returns early and keeps the table that is already loaded.
        if (list == null) return;

        debuffDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            Debuff debuff = new Debuff();
            debuff.type = (DebuffType)list[i].debuff_type;
            debuff.chance = list[i].chance;
            debuff.value = list[i].debuff_value.IntToPermil();
            // debuff_time is narrowed to int before the conversion.
            debuff.time = ((int)list[i].debuff_time).IntToPermil();
            // Entries are keyed by row id; a duplicate id throws.
            debuffDic.Add(list[i].id, debuff);
        }
    }

    public Debuff GetDebuff(int id)
    {
        Debuff debuff;
        // Unknown ids return null.
        debuffDic.TryGetValue(id, out debuff);
        return debuff;
    }
}
