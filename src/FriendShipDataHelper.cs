using System;
using System.Collections.Generic;
using Script.Data.DNData;
using Script.Data.Enum;
using Sfs2X.Entities.Data;

/// <summary>
/// Holds the friendship buff tiers read from the game database and the friend lists received from
/// the server. Tiers are grouped by friend type in table order.
/// </summary>
public class FriendShipDataHelper
{
    private static FriendShipDataHelper instance;

    public static FriendShipDataHelper Instance
    {
        get
        {
            if (instance == null) instance = new FriendShipDataHelper();
            return instance;
        }
    }

    public Dictionary<int, FriendShip> friendShipDic = new Dictionary<int, FriendShip>();
    public List<FriendShip> coupleList = new List<FriendShip>();
    public List<FriendShip> bestFriendList = new List<FriendShip>();
    public List<FriendShip> mendtoList = new List<FriendShip>();
    public List<FriendShip> competitionList = new List<FriendShip>();

    public List<FriendData> friendList = new List<FriendData>();
    public List<FriendData> lineFriendList = new List<FriendData>();
    public List<LineUserProfile> lineProfileList = new List<LineUserProfile>();
    public List<RequestFriendData> requestFriendList = new List<RequestFriendData>();
    public List<RequestFriendData> askFriendList = new List<RequestFriendData>();
    public List<RecommendFriendData> recommendFriendList = new List<RecommendFriendData>();
    public Dictionary<FriendType, SpecialFriendData> specialFriend = new Dictionary<FriendType, SpecialFriendData>();
    public List<int> BluetoothFriendList = new List<int>();
    public List<int> BluetoothSendList = new List<int>();
    public List<int> BluetoothRewardList = new List<int>();
    public bool isNewFriendRequest;
    public int DayInviteCnt;
    public int TotalInviteCnt;

    public void SetDataLoad()
    {
        List<FriendBuffData> list = SQLiteManager.Instance.GameDatabase.ReadTable<FriendBuffData>();
        // A failed read returns null and keeps the tiers already loaded, so they are not cleared.
        if (list == null) return;

        friendShipDic.Clear();
        coupleList.Clear();
        bestFriendList.Clear();
        mendtoList.Clear();
        competitionList.Clear();
        for (int i = 0; i < list.Count; i++)
        {
            FriendBuffData row = list[i];
            if (row == null) continue;
            FriendShip friendShip = new FriendShip();
            friendShip.ID = row.id;
            friendShip.stringID = row.id;
            friendShip.friendType = (FriendType)row.friend_type;
            friendShip.hour = row.hour;
            friendShip.friendBuff = (E_StatType)row.bufff_type;
            friendShip.buffValue = ((int)row.buff_value).IntToPermil();
            friendShip.btBuffValue = ((int)row.blue_tooth_buff_value).IntToPermil();
            friendShip.reward = new RewardSimpleData(row.reward_type.ToEnum<RewardDataType>(), row.reward_id, row.reward_count, row.reward_option, 1);
            // Dictionary.Add throws on a repeated id, so ids must be unique across the whole
            // table.
            friendShipDic.Add(friendShip.ID, friendShip);
            // Each type's list keeps table order. GetSpecailFriendBuff and IsRelationshipReward
            // index tiers by that position.
            GetList(friendShip.friendType).Add(friendShip);
        }
    }

    private List<FriendShip> GetList(FriendType type)
    {
        switch (type)
        {
            case FriendType.Couple: return coupleList;
            case FriendType.BestFriend: return bestFriendList;
            case FriendType.Mento: return mendtoList;
            // Every type other than Couple, BestFriend and Mento goes to competitionList.
            default: return competitionList;
        }
    }

    public void RenewFriendList(bool isFriendShipWindow = true)
    {
        // Reply "1": one object per friend, keys "1" to "12" in the order they are read below; "6" is the special friend type (0: none), times are ms timestamps.
        Protocol.GetFriendList.Send(null, (isSuccess, sfsObject, code, result) =>
        {
            // On failure both friendList and specialFriend keep their previous contents.
            if (!isSuccess) return;
            friendList.Clear();
            // specialFriend is rebuilt from scratch, so it holds only friends present in this
            // reply.
            specialFriend.Clear();
            ISFSArray array = sfsObject.GetSFSArray("1");
            for (int i = 0; i < array.Count; i++)
            {
                ISFSObject obj = array.GetSFSObject(i);
                FriendData data = new FriendData();
                data.userId = obj.GetInt("1");
                data.name = obj.GetUtfString("2");
                data.level = obj.GetInt("3");
                data.titleId = obj.GetInt("4");
                data.leaderId = obj.GetInt("5");
                data.type = obj.GetByte("6");
                data.date = obj.GetLong("7").ToDateTime();
                data.rewardCount = obj.GetInt("8");
                data.isOnline = obj.GetBool("9");
                data.logOutTime = obj.GetLong("10").ToDateTime();
                data.honorState = obj.GetByte("11");
                data.honorTime = obj.GetLong("12").ToDateTime();
                friendList.Add(data);
                if (data.type != 0)
                {
                    // The indexer is used instead of Add. If two friends share a type, the later
                    // one in the reply replaces the earlier.
                    specialFriend[(FriendType)data.type] = new SpecialFriendData
                    {
                        type = data.type,
                        userId = data.userId,
                        date = data.date,
                        rewardCount = data.rewardCount,
                        name = data.name,
                        level = data.level,
                        titleId = data.titleId,
                        leaderId = data.leaderId
                    };
                }
            }
            // Only one window is refreshed, and only if its UI manager exists: the friendship
            // window by default, otherwise the party invite popup.
            if (isFriendShipWindow)
            {
                if (BaseUIManager<FriendShipUIManager>.IsInstance)
                    BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow.Invalidate_GameFriend();
            }
            else if (BaseUIManager<PartyUIManager>.IsInstance)
            {
                BaseUIManager<PartyUIManager>.Instance.InvitePopup.Invalidate();
            }
        });
    }

    public List<FriendData> GetOnlineFriendList()
    {
        return friendList.FindAll(f => f.isOnline);
    }

    /// <summary>
    /// Returns the value of the first tier for which SetBuff reports isBreak. A Bluetooth friend
    /// adds that tier's btBuffValue on top. Returns 0 when there is no special friend of this type
    /// or no tier breaks.
    /// </summary>
    public float GetSpecailFriendBuff(FriendType type)
    {
        SpecialFriendData data;
        if (!specialFriend.TryGetValue(type, out data)) return 0f;
        List<FriendShip> tiers = GetList(type);
        for (int i = 0; i < tiers.Count; i++)
        {
            bool isBreak;
            float value = Extensions.SetBuff(tiers[i].ID, data.date, out isBreak);
            if (isBreak)
                return BluetoothFriendList.Contains(data.userId) ? value + tiers[i].btBuffValue : value;
        }
        return 0f;
    }

    public bool IsRelationshipReward()
    {
        foreach (SpecialFriendData data in specialFriend.Values)
        {
            List<FriendShip> tiers = GetList((FriendType)data.type);
            // rewardCount is the position of the next unclaimed tier. For example, rewardCount 2
            // checks tiers[2].hour. Once every tier is claimed, that friend never counts.
            if (tiers.Count > data.rewardCount && Extensions.GetFriendShipTime(data.date) >= tiers[data.rewardCount].hour)
                return true;
        }
        return false;
    }
}
