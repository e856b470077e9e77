/*
 * Reads the return code from byte key "0" for the PickItem packet, but acts on neither success nor
 * failure. The handler only ends the server check and returns true.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PickItemHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PickItem; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        var errorCode = ReturnCode.getCode(sfsParams.GetByte("0"));

        if (errorCode == ReturnCode.SUCCESS)
        {

        }

        return true;
    }
}
