using System;
using System.Collections.Generic;
using Script.Data.DNData;

public class ComboDataHelper
{
    private static ComboDataHelper instance;

    public static ComboDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new ComboDataHelper();
            return instance;
        }
    }

    public Dictionary<int, ComboInfo> comboDic = new Dictionary<int, ComboInfo>();

    public void SetDataLoad()
    {
        List<ComboData> list = SQLiteManager.Instance.GameDatabase.ReadTable<ComboData>();
        if (list == null) return;

        comboDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            ComboInfo info = new ComboInfo();
            info.id = list[i].id;
            // Fields are '#'-separated ints, such as "1#2#3". An empty or non-numeric part makes
            // int.Parse throw FormatException.
            info.inputs = Array.ConvertAll(list[i].inputs.Split('#'), int.Parse);
            // Speeds are stored as integers and turned into floats by IntToPermil.
            info.speeds = Array.ConvertAll(list[i].speeds.Split('#'), s => int.Parse(s).IntToPermil());
            // Dictionary.Add throws on a duplicate id.
            comboDic.Add(info.id, info);
        }
    }

    public ComboInfo GetCombo(int id)
    {
        ComboInfo info;
        // Unknown ids return null.
        comboDic.TryGetValue(id, out info);
        return info;
    }
}
