using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A guild chat message: "1" uid, "2" nickname, "3" text, "4" leader hero, "5" vip level,
// "6" level, "7" guild name (optional). The bare reply to the player's own message has no "1".
public class SendGuildChatHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.SendGuildChat; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (sfsParams.ContainsKey("1"))
            NonCreateSingleton<ChattingManager>.Instance.AddChatList(SendChattingMessageHandler.ReadChat(sfsParams, ChatType.Guild));

        return true;
    }
}
