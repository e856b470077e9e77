using System.Collections.Generic;
using Sfs2X.Entities.Data;

public class EventDataHelper
{
    private static EventDataHelper instance;

    public static EventDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new EventDataHelper();
            return instance;
        }
    }

    private Dictionary<evenTab, List<EventData>> eventDic = new Dictionary<evenTab, List<EventData>>();
    private Dictionary<GameEventType, EventData> specialEventDic = new Dictionary<GameEventType, EventData>();

    /// <summary>
    /// Only special events are cleared. Tab lists stay until SetEventData replaces them.
    /// </summary>
    public void Clear()
    {
        specialEventDic.Clear();
    }

    public void SetSpecialEvent(byte type, int value)
    {
        EventData data = new EventData();
        data.type = (GameEventType)type;
        data.value = value;
        specialEventDic[data.type] = data;
    }

    public bool IsActionSpecialEvent(GameEventType type)
    {
        return specialEventDic.ContainsKey(type);
    }

    public float GetActionSpecialEventFloat(GameEventType type)
    {
        EventData data;
        // An event that is not active gives the neutral factor 1.
        return specialEventDic.TryGetValue(type, out data) ? data.value.IntToPermil() : 1f;
    }

    public EventData GetEventData(GameEventType type)
    {
        EventData data;
        specialEventDic.TryGetValue(type, out data);
        return data;
    }

    public void SetEventData(evenTab tab, ISFSArray array)
    {
        List<EventData> list = new List<EventData>();
        for (int i = 0; i < array.Count; i++)
        {
            ISFSObject obj = array.GetSFSObject(i);
            // Payment and consume tabs hold MissionEventData, because GetCount and GetEventReward2
            // cast to it.
            list.Add(tab == evenTab.PaymentEvent || tab == evenTab.ConsumeEvent ? new MissionEventData(obj) : new EventData(obj));
        }
        list.Sort(new EventSort());
        // Each call replaces the whole list for the tab.
        eventDic[tab] = list;
    }

    public EventData GetEventData(evenTab tab, int index = 0)
    {
        List<EventData> list;
        // Returns null for an unknown tab or an index past the end.
        if (!eventDic.TryGetValue(tab, out list) || index >= list.Count) return null;
        return list[index];
    }

    public int GetCount(evenTab tab)
    {
        List<EventData> list;
        if (!eventDic.TryGetValue(tab, out list) || list.Count == 0) return 0;
        // The special tab counts its events. Payment and consume count the missions of the first
        // event, and other tabs count the first event's rewards.
        switch (tab)
        {
            case evenTab.SpecialEvent:
                return list.Count;
            case evenTab.PaymentEvent:
            case evenTab.ConsumeEvent:
                return ((MissionEventData)list[0]).eventList.Count;
            default:
                return list[0].rewardList.Count;
        }
    }

    public EventReward GetEventReward1(evenTab tab, int index)
    {
        return GetEventData(tab).rewardList[index];
    }

    public EventReward2 GetEventReward2(evenTab tab, int index)
    {
        return ((MissionEventData)GetEventData(tab)).eventList[index];
    }
}
