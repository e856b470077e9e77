using Sfs2X.Entities.Data;

public class EventReward2
{
    public int index;
    public int completeCount;
    public RewardSimpleData[] reward;

    public EventReward2(int index, ISFSObject obj)
    {
        // index comes from the caller, not from the reply.
        this.index = index;
        completeCount = obj.GetInt("1");
        reward = EventData.GetRewards(obj.GetSFSArray("2"));
    }
}
