using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A channel chat message: "1" uid, "2" nickname, "3" text, "4" leader hero, "5" vip level,
// "6" level, "7" guild name (optional). The bare reply to the player's own message has no "1".
public class SendChattingMessageHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.SendChattingMessage; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (sfsParams.ContainsKey("1"))
            NonCreateSingleton<ChattingManager>.Instance.AddChatList(ReadChat(sfsParams, ChatType.Channel));

        return true;
    }

    // Reads the chat message layout the three chat pushes share.
    public static ChatInfo ReadChat(SFSObject sfsParams, ChatType type)
    {
        ChatInfo info = new ChatInfo(type);
        info.userId = sfsParams.GetInt("1");
        info.nickname = sfsParams.GetUtfString("2");
        info.text = sfsParams.GetUtfString("3");
        info.leaderIdx = sfsParams.GetInt("4");
        info.vipLevel = sfsParams.GetByte("5");
        info.level = sfsParams.GetInt("6");
        if (sfsParams.ContainsKey("7"))
            info.guildName = sfsParams.GetUtfString("7");
        info.isSelf = info.userId == GameDataManager.Instance.userInfo.ID;
        return info;
    }
}
