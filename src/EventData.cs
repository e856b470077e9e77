using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class EventData
{
    public int eventId;
    public GameEventType type;
    public int value;
    public int orderNo;
    public DateTime startTime;
    public DateTime endTime;
    public string title;
    public string desc;
    public string imgUrl;
    public List<EventReward> rewardList = new List<EventReward>();

    /// <summary>
    /// Empty form for special events, which set only type and value.
    /// </summary>
    public EventData()
    {
    }

    // "9" (trade and sponsor events) holds the rewards; times are ms timestamps.
    public EventData(ISFSObject obj)
    {
        eventId = obj.GetInt("1");
        type = (GameEventType)obj.GetByte("2");
        startTime = obj.GetLong("3").ToDateTime();
        endTime = obj.GetLong("4").ToDateTime();
        title = obj.GetUtfString("5");
        desc = obj.GetUtfString("6");
        imgUrl = obj.GetUtfString("7");
        orderNo = obj.GetInt("8");
        // Without "9", rewardList stays empty rather than null.
        if (obj.ContainsKey("9"))
        {
            ISFSArray rewards = obj.GetSFSArray("9");
            for (int i = 0; i < rewards.Count; i++)
                rewardList.Add(new EventReward(rewards.GetSFSObject(i)));
        }
    }

    public static RewardSimpleData[] GetRewards(ISFSArray array)
    {
        // The array is sized to the reply, so an empty reply gives an empty array.
        RewardSimpleData[] rewards = new RewardSimpleData[array.Count];
        for (int i = 0; i < rewards.Length; i++)
            rewards[i] = new RewardSimpleData(array.GetSFSObject(i));
        return rewards;
    }
}
