/// <summary>
/// One ruby shop row: what it costs (needRewardData) and what it gives (rewardData).
/// </summary>
public class RubyShop
{
    public int id;
    public ShopType shop_type;
    public int icon_id;
    public bool hot_icon_id;
    public bool event_icon_id;
    public string name;
    public RewardSimpleData needRewardData;
    public RewardSimpleData rewardData;
}
