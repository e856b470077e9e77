public class RubyShop
{
    public int id;
    public ShopType shop_type;
    public int shop_order_no;
    public int icon_id;
    public bool hot_icon_id;
    public bool event_icon_id;
    public string name;
    public int name_id;
    public int desc_id;
    public RewardSimpleData needRewardData;
    public RewardSimpleData rewardData;
    public int payment;
    public int value;
}
