using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;

public class WorldMapDataHelper
{
    private static WorldMapDataHelper instance;

    public static WorldMapDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new WorldMapDataHelper();
            return instance;
        }
    }

    private List<WorldMap> worldMapList = new List<WorldMap>();

    public void SetDataLoad()
    {
        List<WorldMapData> list = SQLiteManager.Instance.GameDatabase.ReadTable<WorldMapData>();
        // A null table keeps the maps loaded before.
        if (list == null) return;

        worldMapList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == null) continue;
            WorldMap map = new WorldMap();
            map.id = list[i].id;
            map.balance = (BalanceType)list[i].balace_type;
            map.chapter = list[i].world_scene;
            map.getStar = list[i].get_star;
            map.reward = new RewardSimpleData(list[i].reward_type.ToEnum<RewardDataType>(), list[i].reward_id, list[i].reward_count, list[i].reward_option, 1);
            worldMapList.Add(map);
        }
    }

    /// <summary>
    /// index counts only rows of this balance and chapter, in table order: index 2 gives the third
    /// such row. Null when there are too few rows or index is negative.
    /// </summary>
    public WorldMap GetWorldMapInfo(BalanceType balance, int chapter, int index)
    {
        for (int i = 0; i < worldMapList.Count; i++)
        {
            WorldMap map = worldMapList[i];
            if (map.balance != balance || map.chapter != chapter) continue;
            if (index-- == 0) return map;
        }
        return null;
    }
}
