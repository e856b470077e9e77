using System;
using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;
using Sfs2X.Entities.Data;

public class CashShopDataHelper
{
    private static CashShopDataHelper instance;

    public static CashShopDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new CashShopDataHelper();
            return instance;
        }
    }

    public Dictionary<int, CashShop> cashShopDic = new Dictionary<int, CashShop>();
    private Dictionary<int, int> buyCountDic = new Dictionary<int, int>();

    public void SetDataLoad()
    {
        List<CashShopData> list = SQLiteManager.Instance.GameDatabase.ReadTable<CashShopData>();
        // A missing table keeps the previously loaded products.
        if (list == null) return;

        cashShopDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            CashShopData row = list[i];
            if (row == null) continue;
            CashShop shop = new CashShop();
            shop.id = row.id;
            shop.shop_tab_no = row.shop_tab_no;
            shop.icon_id = row.icon_id;
            // Any nonzero column value turns an icon flag on.
            shop.hot_icon_no = row.hot_icon_no != 0;
            shop.event_icon_no = row.event_icon_no != 0;
            shop.name = row.name;
            shop.name_id = row.name_id;
            shop.item = new RewardSimpleData(row.item_type.ToEnum<RewardDataType>(), row.item_id, row.item_count, row.item_option, 1);
            shop.bonusItem = new RewardSimpleData(row.bonus_item_type.ToEnum<RewardDataType>(), row.bonus_item_id, row.bonus_item_count, row.bonus_item_option, 1);
            shop.cost = row.cost;
            shop.cost_usd = row.cost_usd;
            shop.division_ruby = row.division_ruby;
            shop.division_days = row.division_days;
            shop.apple_product_id = row.apple_product_id;
            shop.google_product_id = row.google_product_id;
            shop.tstore_product_id = row.tstore_product_id;
            shop.buy_limit_type = row.buy_limit_type.ToEnum<LimitType>();
            shop.buy_limit_condition_01 = row.buy_limit_condition_01;
            shop.buy_limit_condition_02 = row.buy_limit_condition_02;
            shop.sale_start_date = row.str_sale_start_date;
            shop.sale_end_date = row.str_sale_end_date;
            // A repeated id throws and stops the load partway.
            cashShopDic.Add(shop.id, shop);
        }
    }

    /// <summary>
    /// Until a reply succeeds, GetBuyCount returns 0 for every product.
    /// </summary>
    public void LoadServerData(Action callBack)
    {
        // Reply "1": one object per bought product, "1" its cash shop id and "2" how many times it was bought.
        Protocol.GetCashShopHistory.Send(null, (b, data, code, arg4) =>
        {
            // On failure the old counts stay and callBack is never called.
            if (!b) return;
            buyCountDic.Clear();
            ISFSArray array = data.GetSFSArray("1");
            for (int i = 0; i < array.Count; i++)
            {
                ISFSObject history = array.GetSFSObject(i);
                // Indexer assignment, so a repeated id keeps the last count instead of throwing.
                buyCountDic[history.GetInt("1")] = history.GetInt("2");
            }
            // Called only after all counts are in place.
            callBack();
        });
    }

    public int GetBuyCount(int id)
    {
        int count;
        // An id never bought gives 0.
        buyCountDic.TryGetValue(id, out count);
        return count;
    }

    public void AddBuyCount(int id)
    {
        // Counts a purchase locally; the next LoadServerData replaces it with the server count.
        buyCountDic[id] = GetBuyCount(id) + 1;
    }

    /// <summary>
    /// Sums purchases of every Oder-limited product in one group. Two products bought 2 and 3 times
    /// give 5.
    /// </summary>
    public int GetOderLimitItemBuyCount(int group)
    {
        int count = 0;
        foreach (CashShop shop in cashShopDic.Values)
        {
            if (shop.buy_limit_type == LimitType.Oder && shop.buy_limit_condition_01 == group)
                count += GetBuyCount(shop.id);
        }
        return count;
    }
}
