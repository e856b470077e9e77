using System;
using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;
using Sfs2X.Entities.Data;

public class ShopProductData
{
    private static ShopProductData instance;

    public static ShopProductData Instance
    {
        get
        {
            if (instance == null) instance = new ShopProductData();
            return instance;
        }
    }

    /// <summary>
    /// This order gives the first dimension of shopProduct, so reordering shifts every stored slot
    /// to another shop.
    /// </summary>
    private static readonly ShopType[] goodsTypes = { ShopType.Charm, ShopType.Dungeon, ShopType.Fishing, ShopType.Equip, ShopType.Guild, ShopType.Social, ShopType.GuildGiving, ShopType.Energy, ShopType.Honor, ShopType.Shekel, ShopType.Upgrade, ShopType.Pet, ShopType.OpenWorld, ShopType.Etc };
    /// <summary>
    /// Each shop holds at most eight slots.
    /// </summary>
    private const int SLOT_COUNT = 8;

    public Dictionary<int, ShopProduct> shopProductDic = new Dictionary<int, ShopProduct>();
    public ShopProductInfo[,] shopProduct = new ShopProductInfo[goodsTypes.Length, SLOT_COUNT];

    public void SetDataLoad()
    {
        List<ShopData> list = SQLiteManager.Instance.GameDatabase.ReadTable<ShopData>();
        // If the read gives null, the previous products stay.
        if (list == null) return;

        shopProductDic.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            ShopData row = list[i];
            if (row == null) continue;
            ShopProduct product = new ShopProduct();
            product.needRewardData = new RewardSimpleData(row.need_reward_type.ToEnum<RewardDataType>(), row.need_reward_id, row.need_reward_count, 0, 1);
            product.rewardData = new RewardSimpleData(row.reward_type.ToEnum<RewardDataType>(), row.reward_id, row.reward_num, row.reward_option, 1);
            product.isFixed = row.is_fixed == 1;
            // A repeated id makes Add throw.
            shopProductDic.Add(row.id, product);
        }
    }

    public ShopProduct GetShopProduct(int id)
    {
        ShopProduct product;
        shopProductDic.TryGetValue(id, out product);
        return product;
    }

    /// <summary>
    /// A type not in goodsTypes gives -1, and shopProduct[-1, i] then throws.
    /// </summary>
    public int GetIndexFromGoodsType(ShopType type)
    {
        return Array.IndexOf(goodsTypes, type);
    }

    /// <summary>
    /// index must be between 0 and goodsTypes.Length - 1.
    /// </summary>
    public ShopType GetGoodsTypeFromIndex(int index)
    {
        return goodsTypes[index];
    }

    // One object per slot: "1" the ShopData id, "2" 1 when sold out.
    public void ResetProductList(ShopType type, ISFSArray products)
    {
        int row = GetIndexFromGoodsType(type);
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            // Slots beyond the sent count are set to null, so a shorter list clears old entries;
            // objects past the eighth are ignored.
            ShopProductInfo info = null;
            if (i < products.Count)
            {
                ISFSObject product = products.GetSFSObject(i);
                info = new ShopProductInfo();
                // This is the ShopData id that GetShopProduct looks up.
                info.index = product.GetInt("1");
                info.isSoldout = product.GetByte("2") != 0;
            }
            shopProduct[row, i] = info;
        }
    }
}
