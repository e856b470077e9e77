using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;

public class BuffItemDataHelper
{
    private static BuffItemDataHelper instance;

    public static BuffItemDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new BuffItemDataHelper();
            return instance;
        }
    }

    public Dictionary<int, BuffItemInfo> buffItemDic = new Dictionary<int, BuffItemInfo>();

    public void SetDataLoad()
    {
        List<BuffItemData> list = SQLiteManager.Instance.GameDatabase.ReadTable<BuffItemData>();
        // A missing table keeps the previously loaded items.
        if (list == null) return;

        buffItemDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            BuffItemInfo info = new BuffItemInfo();
            // The integer columns are cast straight to the enums, so a value with no matching
            // member is kept as is.
            info.buff.buffType = (E_RepuType)list[i].buff_type;
            info.buff.buffStatType = (E_StatType)list[i].buff_stat_type;
            info.buff.buffValue = list[i].buff_value.IntToPermil();
            // A repeated id throws in Dictionary.Add.
            buffItemDic.Add(list[i].id, info);
        }
    }
}
