/*
 * Passes the room's open flag from key "1" to the party room window through ChangeRoomOpen;
 * nothing else is read or stored.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PartyRoomOpenHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PartyRoomOpen; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        bool isRoomOpen = sfsParams.GetBool("1");
        BaseUIManager<PartyUIManager>.Instance.RoomWindow.ChangeRoomOpen(isRoomOpen);

        return true;
    }
}
