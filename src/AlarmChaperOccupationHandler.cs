using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A chapter changed hands: server word "1" formatted with the new occupant's name "2", shown
// as a notice and kept in the chat.
public class AlarmChaperOccupationHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.AlarmChaperOccupation; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        ChatInfo info = new ChatInfo(ChatType.System);
        info.text = string.Format(LocalizationData.Instance.GetServerKeyWord(sfsParams.GetInt("1")), sfsParams.GetUtfString("2"));
        BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(info.text);
        NonCreateSingleton<ChattingManager>.Instance.AddChatList(info);

        return true;
    }
}
