/*
 * Holds the item definitions and the player's item counts. SetDataLoad indexes definitions by id,
 * and by a "type#condition1" key for every item type except SummonTicket. The Item dictionary
 * holds owned counts, which are set by SetItemData or SetItem and changed by AddItem. The list
 * builders combine these counts with the definitions, the hero table and the goods points.
 */
using System.Collections.Generic;
using System;
using Script.Data.DNData;
using UnityEngine;
using Script.Data.Enum;

public class ItemDataHelper
{
    private static ItemDataHelper instance;

    public static ItemDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new ItemDataHelper();
            return instance;
        }
    }

    public Dictionary<int, ItemInfoData> ItemDic;
    /// <summary>
    /// Maps "eItemTypeName#condition" to an item id, for example a BuffItem with condition1 5 gives
    /// "BuffItem#5". Summon tickets are never added.
    /// </summary>
    private Dictionary<string, int> itemMatchDic;

    public void SetDataLoad()
    {
        List<ItemData> itemData = SQLiteManager.Instance.GameDatabase.ReadTable<ItemData>();
        if (itemData == null) return;

        int count = itemData.Count;

        if (ItemDic == null) ItemDic = new Dictionary<int, ItemInfoData>();
        if (itemMatchDic == null) itemMatchDic = new Dictionary<string, int>();

        ItemDic.Clear();
        itemMatchDic.Clear();

        for (int i = 0; i < count; i++)
        {
            // A null row is skipped. A duplicate id, or a duplicate type#condition pair, makes
            // Dictionary.Add throw and stops the load.
            if (itemData[i] == null) continue;

            ItemInfoData temp = new ItemInfoData();
            temp.ID = itemData[i].id;
            temp.item_type = Constant.ToEnum<eItemType>(itemData[i].item_type);
            temp.condition1 = itemData[i].condition1;
            temp.pieceNum = itemData[i].piece_count;
            temp.GuideBook_Tab = itemData[i].guide_book_tab_no;
            temp.GuideBook_Num = itemData[i].guide_book_no;
            // get_place holds several acquisition places joined by '#', and the split keeps them
            // in order.
            temp.itemGetPoint = itemData[i].get_place.Split('#');
            temp.package_id = itemData[i].package_id;
            temp.package_num = itemData[i].package_num;
            temp.random_id = itemData[i].random_id;
            temp.random_num = itemData[i].random_num;
            ItemDic.Add(temp.ID, temp);

            if (temp.item_type != eItemType.SummonTicket)
                itemMatchDic.Add(string.Format("{0}#{1}", temp.item_type, temp.condition1), temp.ID);

        }
    }

    /// <summary>
    /// Throws if the pair is unknown, which includes every SummonTicket.
    /// </summary>
    public int GetId(eItemType itemType, int condition = 0)
    {
        return itemMatchDic[string.Format("{0}#{1}", itemType, condition)];
    }

    public ItemInfoData GetItemData(int id)
    {
        if (ItemDic.ContainsKey(id))
        {
            return ItemDic[id];
        }

        return null;
    }
    public ItemInfoData GetItemData(eItemType itemType, int condition = 0)
    {
        return GetItemData(GetId(itemType, condition));
    }

    public bool IsBuffItem(int index)
    {
        if (ItemDic.ContainsKey(index))
        {
            return ItemDic[index].item_type == eItemType.BuffItem;
        }

        return false;
    }

    /// <summary>
    /// Owned count per item id. Unknown ids read as 0 through GetItem.
    /// </summary>
    private Dictionary<int, int> Item = new Dictionary<int, int>();

    /// <summary>
    /// Replaces all counts: the old entries are cleared first. When an id repeats in the input, the
    /// later count wins.
    /// </summary>
    public void SetItemData(List<ItemSimpleData> items)
    {
        Item.Clear();

        foreach (var value in items)
        {
            SetItem(value.itemId, value.count);
        }
    }

    public void SetItem(int id, int count)
    {
        if (Item.ContainsKey(id))
        {
            Item[id] = count;
        }
        else
        {
            Item.Add(id, count);
        }
    }

    public int GetItemByType(eItemType itemType, int condition = 0)
    {
        return GetItem(GetId(itemType, condition));
    }

    public int GetItem(int id)
    {
        if (Item.ContainsKey(id))
        {
            return Item[id];
        }

        return 0;
    }

    /// <summary>
    /// Adds to the existing count, or creates the entry. A negative count lowers the total.
    /// </summary>
    public void AddItem(int id, int count)
    {
        if (Item.ContainsKey(id))
        {
            Item[id] += count;
        }
        else
        {
            Item.Add(id, count);
        }
    }

    public List<ItemInfoData> GetHaveSummonTicketList()
    {
        List<ItemInfoData> result = new List<ItemInfoData>();
        foreach (var data in ItemDic)
        {
            if (data.Value.item_type == eItemType.SummonTicket)
            {
                if (GetItem(data.Key) > 0)
                {
                    result.Add(data.Value);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Scans owned counts rather than definitions. Every positive hero id must exist in heroDic,
    /// because the indexer throws otherwise.
    /// </summary>
    public List<HeroInfoData> GetHaveHeroPieceList()
    {
        List<HeroInfoData> result = new List<HeroInfoData>();
        foreach (var data in Item)
        {
            if (Extensions.IsHero(data.Key))
            {
                if (data.Value > 0)
                {
                    result.Add(HeroDataHelper.Instance.heroDic[data.Key]);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// True only for hero ids where the owned count reaches the hero's pieceNum. For example, 30
    /// held against a pieceNum of 30 returns true. Every other type returns false.
    /// </summary>
    public bool IsGetItem(int id)
    {
        var type = Extensions.GetItemType(id);
        var curValue = GetItem(id);
        if (type == E_UnitIconType.Hero)
        {
            if (!HeroDataHelper.Instance.heroDic.ContainsKey(id))
                return false;

            var heroInfo = HeroDataHelper.Instance.heroDic[id];
            if (curValue >= heroInfo.pieceNum)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Lists the five goods points first, in fixed order, and only those above zero. It then lists
    /// every item held in positive count except summon tickets, which GetHaveSummonTicketList
    /// returns instead.
    /// </summary>
    public List<RewardSimpleData> GetHaveConsumeList()
    {
        List<RewardSimpleData> result = new List<RewardSimpleData>();

        if (GameDataManager.Instance.GetGoodsPoint(GoodsPointType.FishingPoint) > 0)
            result.Add(new RewardSimpleData(RewardDataType.Fishing, 0, GameDataManager.Instance.GetGoodsPoint(GoodsPointType.FishingPoint), 0, 1));

        if (GameDataManager.Instance.GetGoodsPoint(GoodsPointType.GuildPoint) > 0)
            result.Add(new RewardSimpleData(RewardDataType.GuildPoint, 0, GameDataManager.Instance.GetGoodsPoint(GoodsPointType.GuildPoint), 0, 1));

        if (GameDataManager.Instance.GetGoodsPoint(GoodsPointType.DungeonPoint) > 0)
            result.Add(new RewardSimpleData(RewardDataType.BattlePoint, 0, GameDataManager.Instance.GetGoodsPoint(GoodsPointType.DungeonPoint), 0, 1));

        if (GameDataManager.Instance.GetGoodsPoint(GoodsPointType.SocialPoint) > 0)
            result.Add(new RewardSimpleData(RewardDataType.SocialPoint, 0, GameDataManager.Instance.GetGoodsPoint(GoodsPointType.SocialPoint), 0, 1));

        if (GameDataManager.Instance.GetGoodsPoint(GoodsPointType.OpenWorldPoint) > 0)
            result.Add(new RewardSimpleData(RewardDataType.OpenWorldPoint, 0, GameDataManager.Instance.GetGoodsPoint(GoodsPointType.OpenWorldPoint), 0, 1));

        foreach (var data in ItemDic)
        {
            if (data.Value.item_type != eItemType.SummonTicket)
            {
                if (GetItem(data.Key) > 0)
                {
                    result.Add(new RewardSimpleData(RewardDataType.Item, data.Key, GetItem(data.Key), 0, 1));
                }
            }
        }

        return result;
    }
}

/// <summary>
/// One item definition. Its count and name are looked up live through the singletons, so they
/// reflect the current state.
/// </summary>
public class ItemInfoData : IReward
{
    public int ID;
    public eItemType item_type;
    public int condition1;
    public int pieceNum;
    public int GuideBook_Tab;
    public int GuideBook_Num;
    public string[] itemGetPoint;
    public int package_id;
    public int package_num;
    public int random_id;
    public int random_num;

    public int GetItemCount()
    {
        return ItemDataHelper.Instance.GetItem(ID);
    }

    public string GetItemName()
    {
        return LocalizationData.Instance.GetWord(ID);
    }

    public string Name { get { return LocalizationData.Instance.GetWord(ID); } }

    /// <summary>
    /// The reward is built with count 0 because it describes the item, not a quantity.
    /// </summary>
    public RewardSimpleData RewardSimple { get { return new RewardSimpleData(RewardDataType.Item, ID, 0, 0, 1); } }

    public string[] GetPoint
    {
        get
        {
            return itemGetPoint;
        }
    }
}
