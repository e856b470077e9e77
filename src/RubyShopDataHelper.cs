using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;

public class RubyShopDataHelper
{
    private static RubyShopDataHelper instance;

    public static RubyShopDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new RubyShopDataHelper();
            return instance;
        }
    }

    public Dictionary<int, RubyShop> rubyShopDic = new Dictionary<int, RubyShop>();

    /// <summary>
    /// Rebuilds rubyShopDic from the RubyShopData table. A null read keeps the old entries. A
    /// duplicate id makes Dictionary.Add throw, which stops the load partway.
    /// </summary>
    public void SetDataLoad()
    {
        List<RubyShopData> list = SQLiteManager.Instance.GameDatabase.ReadTable<RubyShopData>();
        if (list == null) return;

        rubyShopDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            RubyShopData row = list[i];
            if (row == null) continue;
            RubyShop shop = new RubyShop();
            shop.id = row.id;
            shop.shop_type = (ShopType)row.shop_type;
            shop.icon_id = row.icon_id;
            // The table stores these flags as numbers, and any nonzero value turns the icon on.
            shop.hot_icon_id = row.hot_icon_id != 0;
            shop.event_icon_id = row.event_icon_id != 0;
            shop.name = row.name;
            // The cost never has an option. Only the reward carries reward_option: a grade, or
            // grade * 10 + transcend for heroes.
            shop.needRewardData = new RewardSimpleData(row.need_reward_type.ToEnum<RewardDataType>(), row.need_reward_id, row.need_reward_count, 0, 1);
            shop.rewardData = new RewardSimpleData(row.reward_type.ToEnum<RewardDataType>(), row.reward_id, row.reward_num, row.reward_option, 1);
            rubyShopDic.Add(shop.id, shop);
        }
    }
}
