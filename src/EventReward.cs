using Sfs2X.Entities.Data;

public class EventReward
{
    public int Id;
    public string title;
    public int maxCount;
    public int tradeCount;
    public RewardSimpleData payment;
    public RewardSimpleData[] reward;

    public EventReward(ISFSObject obj)
    {
        Id = obj.GetInt("1");
        title = obj.GetUtfString("2");
        maxCount = obj.GetInt("3");
        tradeCount = obj.GetInt("4");
        payment = new RewardSimpleData(obj.GetSFSObject("5"));
        reward = EventData.GetRewards(obj.GetSFSArray("6"));
    }

    /// <summary>
    /// Shorthands for the cost item's id and amount, both read from payment.
    /// </summary>
    public int paymentId
    {
        get { return payment.RewardId; }
    }

    public int paymentCount
    {
        get { return payment.count; }
    }
}
