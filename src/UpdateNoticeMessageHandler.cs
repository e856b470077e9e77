using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A changed notice ("1" text) goes to the chat's notice list.
public class UpdateNoticeMessageHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.UpdateNoticeMessage; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // Appended as a notice-type chat entry rather than a normal chat line.
        ChatInfo info = new ChatInfo(ChatType.Notice);
        info.text = sfsParams.GetUtfString("1");
        NonCreateSingleton<ChattingManager>.Instance.AddChatList(info);

        return true;
    }
}
