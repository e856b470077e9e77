using System;
using System.Globalization;
using Prime31;
using Script.Data.Enum;

public class CashShop
{
    public int id;
    public int shop_tab_no;
    public int icon_id;
    public bool hot_icon_no;
    public bool event_icon_no;
    public string name;
    public int name_id;
    public RewardSimpleData item;
    public RewardSimpleData bonusItem;
    public int cost;
    public float cost_usd;
    public int division_ruby;
    public int division_days;
    public string apple_product_id;
    public string google_product_id;
    public string tstore_product_id;
    public LimitType buy_limit_type;
    public int buy_limit_condition_01;
    public int buy_limit_condition_02;
    public DateTime sale_start_date;
    public DateTime sale_end_date;

    public string price
    {
        get
        {
            // Only the Google product id is looked up. Without a store price the table cost shows,
            // so 4.99 gives "$4.99".
            IAPProduct product = NonCreateSingleton<IAPManager>.Instance.GetPriece(google_product_id);
            return product != null ? product.price : "$" + cost_usd.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
