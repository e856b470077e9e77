/*
 * Shows a server notice both in the notice popup and as a system chat entry.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class ReceiveNoticeMessageHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ReceiveNoticeMessage; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        int keyId = sfsParams.GetInt("1");
        ChatInfo newInfo = new ChatInfo(ChatType.System);
        string text = string.Empty;
        // A negative key id means the literal text is sent under key "2", while zero or above is
        // resolved through GetServerKeyWord. For example, -1 reads key "2" and 7 looks up server
        // word 7.
        if (keyId < 0)
        {
            text = sfsParams.GetUtfString("2");
        }
        else
        {
            text = LocalizationData.Instance.GetServerKeyWord(keyId);
        }
        newInfo.text = text;

        BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(text);
        NonCreateSingleton<ChattingManager>.Instance.AddChatList(newInfo);
        return true;
    }
}
