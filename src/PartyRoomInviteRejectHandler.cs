/*
 * Tells the player that their party invitation was declined, by showing word 85095 in a simple
 * message window with the name from key "1" as {0}.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PartyRoomInviteRejectHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PartyRoomInviteReject; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        string name = sfsParams.GetUtfString("1");
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(LocalizationData.Instance.GetWord(85095), name));

        return true;
    }
}
