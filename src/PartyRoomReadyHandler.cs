/*
 * Passes a member's ready state, the uid from key "1" and the flag from key "2", to the party room
 * window through ReadyUser; no state is kept here.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PartyRoomReadyHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PartyRoomReady; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        int uid = sfsParams.GetInt("1");
        bool isReady = sfsParams.GetBool("2");
        BaseUIManager<PartyUIManager>.Instance.RoomWindow.ReadyUser(uid, isReady);

        return true;
    }
}
