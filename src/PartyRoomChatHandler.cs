/*
 * Turns a party-room chat packet into a ChatInfo and adds it to the chat list. When the party room
 * window is visible, the sender's last-chat line there is updated as well.
 */
using System;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PartyRoomChatHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PartyRoomChat; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        int uid = sfsParams.GetInt("1");
        int leaderIdx = sfsParams.GetInt("2");
        string name = sfsParams.GetUtfString("3");
        int level = sfsParams.GetInt("4");
        byte vipLevel = sfsParams.GetByte("5");
        string guildName = sfsParams.GetUtfString("6");
        string message = sfsParams.GetUtfString("7");


        // The entry is constructed with ChatType.Channel, but its type field is set to Party a few
        // lines below, before it is stored.
        ChatInfo newInfo = new ChatInfo(ChatType.Channel);

        newInfo.userId = uid;
        newInfo.leaderIdx = leaderIdx;
        newInfo.nickname = name;
        newInfo.text = message;
        newInfo.type = ChatType.Party;
        // Whether the entry is the player's own is decided by comparing nicknames, not uids, and
        // String.Equals makes that comparison ordinal and case-sensitive.
        newInfo.isSelf = GameDataManager.Instance.userInfo.NicName.Equals(name);

        newInfo.level = level;
        newInfo.vipLevel = vipLevel;
        newInfo.guildName = guildName;

        NonCreateSingleton<ChattingManager>.Instance.AddChatList(newInfo);


        // The room window's last-chat line is updated only when its GameObject is active;
        // otherwise the message lives only in the chat list.
        if (BaseUIManager<PartyUIManager>.Instance.RoomWindow.gameObject.activeSelf)
        {
            BaseUIManager<PartyUIManager>.Instance.RoomWindow.ChangeLastChat(uid, name, message);
        }
        else
        {
        }

        return true;
    }
}
