/*
 * Turns an incoming whisper into a ChatInfo addressed to the local nickname, fills the sender
 * fields from keys "1" to "6" and the optional guild name from "7", and adds it to the chat list.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class ReceiveWisperChatHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ReceiveWisperChat; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        // The entry starts as a Channel chat, but its type is set to Wisper on the next line,
        // before it is stored.
        ChatInfo newInfo = new ChatInfo(ChatType.Channel);
        newInfo.type = ChatType.Wisper;
        newInfo.wisper = GameDataManager.Instance.userInfo.NicName;
        newInfo.userId = sfsParams.GetInt("1");
        newInfo.nickname = sfsParams.GetUtfString("2");
        newInfo.text = sfsParams.GetUtfString("3");
        newInfo.leaderIdx = sfsParams.GetInt("4");
        newInfo.vipLevel = sfsParams.GetByte("5");
        newInfo.level = sfsParams.GetInt("6");
        if (sfsParams.ContainsKey("7"))
        {
            newInfo.guildName = sfsParams.GetUtfString("7");
        }

        // This handler does not assign isSelf, so the check reads whatever value the ChatInfo
        // constructor left in it.
        if (!newInfo.isSelf)
        {
            NonCreateSingleton<ChattingManager>.Instance.isNewWisper = true;
        }
        NonCreateSingleton<ChattingManager>.Instance.AddChatList(newInfo);
        return true;
    }
}
