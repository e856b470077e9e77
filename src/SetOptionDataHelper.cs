using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;

/// <summary>
/// Loads the set-option table into a lookup by id and into a list kept in table order.
/// </summary>
public class SetOptionDataHelper
{
    private static SetOptionDataHelper instance;

    public static SetOptionDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new SetOptionDataHelper();
            return instance;
        }
    }

    public Dictionary<int, SetOptionInfoData> setOptionDic = new Dictionary<int, SetOptionInfoData>();
    public List<SetOptionInfoData> setOptionList = new List<SetOptionInfoData>();

    public void SetDataLoad()
    {
        List<SetOptionData> list = SQLiteManager.Instance.GameDatabase.ReadTable<SetOptionData>();
        // If the read gives null, the previously loaded sets stay as they were.
        if (list == null) return;

        setOptionDic.Clear();
        setOptionList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            SetOptionData row = list[i];
            if (row == null) continue;
            SetOptionInfoData data = new SetOptionInfoData();
            data.id = row.id;
            // Each row has exactly four slots, and options, values and buffElement share the same
            // index for a slot.
            data.options = new E_StatType[] { (E_StatType)row.option_type_1, (E_StatType)row.option_type_2, (E_StatType)row.option_type_3, (E_StatType)row.option_type_4 };
            data.values = new float[] { row.option_value_1.IntToPermil(), row.option_value_2.IntToPermil(), row.option_value_3.IntToPermil(), row.option_value_4.IntToPermil() };
            data.buffElement = new E_ElementType[] { (E_ElementType)row.buff_attribute_1, (E_ElementType)row.buff_attribute_2, (E_ElementType)row.buff_attribute_3, (E_ElementType)row.buff_attribute_4 };
            // A repeated id makes Add throw after both collections were cleared, which leaves them
            // partly filled.
            setOptionDic.Add(data.id, data);
            setOptionList.Add(data);
        }
    }
}
