using System;
using Script.Data.Enum;
using Sfs2X.Entities.Data;

public class IngameBuffInfo : IIngameBuff
{
    public int itemId;
    public E_RepuType buffType;
    public E_StatType buffStatType;
    public float buffValue;
    public DateTime endTime { get; private set; }

    // "1": the buff item's id, "2": when the buff ends (ms timestamp).
    public IngameBuffInfo(ISFSObject obj)
    {
        itemId = obj.GetInt("1");
        endTime = obj.GetLong("2").ToDateTime();
        // The item's condition1 is the key into the buff item table.
        BuffItemInfo info = BuffItemDataHelper.Instance.buffItemDic[ItemDataHelper.Instance.ItemDic[itemId].condition1];
        buffType = info.buff.buffType;
        buffStatType = info.buff.buffStatType;
        buffValue = info.buff.buffValue;
    }

    public string name
    {
        get { return LocalizationData.Instance.GetWord(itemId); }
    }

    public string desc
    {
        // A stored 0.15 is shown as 15.
        get { return StatTypeExtensions.ToString(buffType, buffStatType, buffValue * 100); }
    }

    public string iconSpriteName
    {
        get { return itemId.ToString(); }
    }

    public bool onBuff
    {
        // This compares against GameKeyManager's time, not the device clock, and turns false once
        // the end time is reached.
        get { return endTime > NonCreateSingleton<GameKeyManager>.Instance.CurTime; }
    }
}
