/*
 * Shows an event's start and end times on a slot, looking up its labels once on first use.
 */
using UnityEngine;

public class EventSlot : MonoBehaviour
{
    private EventData data;

    private UILabel infoLab;
    private UILabel timeLab;

    private bool isInit;

    private void Init()
    {
        if (isInit)
            return;
        isInit = true;
        var trans = transform;
        infoLab = trans.Find("Label").GetComponent<UILabel>();
        timeLab = trans.Find("Time").GetComponent<UILabel>();
    }

    public void Invalidate(EventData _data)
    {
        Init();
        data = _data;
        // Month and day print without leading zeros and hours on a 24-hour clock, with the two
        // times joined by " ~ ".
        timeLab.text = string.Format("{0:yyyy/M/d HH:mm} ~ {1:yyyy/M/d HH:mm}", data.startTime.ToLocal(), data.endTime.ToLocal());
    }
}
