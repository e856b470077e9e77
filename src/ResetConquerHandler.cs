/*
 * Ends the server check and returns true for the ResetConquer packet; the payload is cast but none
 * of its keys are read.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class ResetConquerHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ResetConquer; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        return true;
    }
}
