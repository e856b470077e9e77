/// <summary>
/// Plain data holder pairing a title and an item id with a count.
/// </summary>
public class RewardItemInfo
{
    public string title;
    public int itemId;
    public int count;
}
