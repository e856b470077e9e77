public class ShopProduct
{
    public int id;
    public ShopType shopType;
    public RewardSimpleData needRewardData;
    public RewardSimpleData rewardData;
    public int weight;
    public bool isFixed;
}
