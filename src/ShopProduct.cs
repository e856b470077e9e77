/// <summary>
/// One ShopData row: the cost to pay and the reward received.
/// </summary>
public class ShopProduct
{
    public RewardSimpleData needRewardData;
    public RewardSimpleData rewardData;
    /// <summary>
    /// True only when the row's is_fixed is exactly 1.
    /// </summary>
    public bool isFixed;
}
