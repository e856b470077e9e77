/*
 * Reads every row of the gasha summon stone table from the game database, copies each row into a
 * GashaSummonStone and keeps the list sorted by order. One shared helper instance holds that list.
 * SetDataLoad fills the list and GetGashaSummonList hands it out, so the getter returns null until
 * a load has succeeded.
 */
using System.Collections.Generic;
using System.Linq;

public class GashaSummonStoneDataHelper
{
    /// <summary> 모든 가챠 데이터 리스트 </summary>
    private List<GashaSummonStone> data;

    /// <summary>
    /// Backing field for Instance; stays null until Instance is first read.
    /// </summary>
    private static GashaSummonStoneDataHelper instance;
    public static GashaSummonStoneDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                // Created on first access, so every later caller gets this same object and its
                // loaded list.
                instance = new GashaSummonStoneDataHelper();
            }
            return instance;
        }
    }

    /// <summary> 모든 가챠 데이터 리스트 로드 </summary>
    public void SetDataLoad()
    {
        var TableRows = SQLiteManager.Instance.GameDatabase.ReadTable<Script.Data.DNData.GashaSummonStoneData>();
        // A null table leaves the current list untouched, which is still null if no earlier load
        // succeeded.
        if (TableRows == null) return;

        var tableCount = TableRows.Count;
        if (data == null)
        {
            data = new List<GashaSummonStone>();
        }
        // Clearing makes a reload replace the rows instead of appending to them. This also empties
        // the list object that an earlier GetGashaSummonList call returned.
        data.Clear();
        for (int i = 0; i < tableCount; i++)
        {
            GashaSummonStone loadGashaData = new GashaSummonStone();
            loadGashaData.id = TableRows[i].id;
            loadGashaData.gasha_type = TableRows[i].gasha_type;
            loadGashaData.desc_01 = TableRows[i].desc_01;
            loadGashaData.desc_02 = TableRows[i].desc_02;
            loadGashaData.desc_03 = TableRows[i].desc_03;
            loadGashaData.group_no = TableRows[i].group_no;
            // The reward type is converted to RewardDataType twice, once for the type and once to
            // derive the id through GetIdByType. need_reward_num is the count, and 0 and 1 are
            // passed through as they are.
            loadGashaData.needReward = new RewardSimpleData(Constant.ToEnum<RewardDataType>(TableRows[i].need_reward_type), RewardSimpleData.GetIdByType(Constant.ToEnum<RewardDataType>(TableRows[i].need_reward_type)), TableRows[i].need_reward_num, 0, 1);
            loadGashaData.random_box_id = TableRows[i].random_box_id;
            loadGashaData.random_box_count = TableRows[i].random_box_conut;
            loadGashaData.bonus_random_box_id = TableRows[i].bonus_random_box_id;
            loadGashaData.bonus_rand_box_count = TableRows[i].bonus_rand_box_conut;
            loadGashaData.order = TableRows[i].order_no;
            loadGashaData.isEvent = TableRows[i].event_icon_no;
            data.Add(loadGashaData);
        }

        // OrderBy is stable, so rows with equal order keep their table order. It assigns a new
        // list, so callers holding the old one no longer share it.
        data = data.OrderBy(x => x.order).ToList();
    }

    /// <summary> 가챠 목록 가져오기 </summary>
    public List<GashaSummonStone> GetGashaSummonList()
    {
        // Returns the helper's own list rather than a copy, so changes a caller makes affect later
        // readers.
        return data;
    }
}

/// <summary>
/// Plain holder for one loaded table row; the helper sets every field from the row, and needReward
/// is built from three reward columns.
/// </summary>
public class GashaSummonStone
{
    /// <summary> 키값 </summary>
    public int id;
    public byte gasha_type;
    public int desc_01;
    public int desc_02;
    public int desc_03;
    public byte group_no;

    public RewardSimpleData needReward;
    public int random_box_id;
    public int random_box_count;
    public int bonus_random_box_id;
    public int bonus_rand_box_count;
    public int order;

    // 이벤트 아이콘 사용 유무
    public byte isEvent;
}
