using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class MissionEventData : EventData
{
    public List<EventReward2> eventList = new List<EventReward2>();
    public int userEventCount;
    public int rewardCount;

    // Payment and consume events: "10" the steps, "11" the player's count so far, "12" the steps already rewarded.
    public MissionEventData(ISFSObject obj) : base(obj)
    {
        ISFSArray missions = obj.GetSFSArray("10");
        for (int i = 0; i < missions.Count; i++)
            eventList.Add(new EventReward2(i, missions.GetSFSObject(i)));
        userEventCount = obj.GetInt("11");
        rewardCount = obj.GetInt("12");
    }
}
