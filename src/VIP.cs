public class VIP
{
    public int level;
    public int exp;
    /// <summary>
    /// Empty arrays rather than null until filled.
    /// </summary>
    public int[] buyIndex = new int[0];
    public int[] buyCount = new int[0];
    public int rawPrice;
    public int discountPrice;
    public int addKey;
    public int addHonor;
    public int addCoin;
    public int summonCoolTime;
    public int fishingCoolTime;
    public int shopFreeResetCount;
}
