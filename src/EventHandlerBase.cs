using System;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Base of the per-protocol handlers GameConnector registers. HandleEvent returns true when it
// has dealt with the reply.
public abstract class EventHandlerBase
{
    public abstract Protocol Code { get; }

    public abstract bool HandleEvent(BaseEvent evt);

    // True for a reply to the player's own request whose result ("0") is a failure; GameConnector
    // shows its error.
    protected static bool IsFailed(SFSObject sfsParams)
    {
        return sfsParams.ContainsKey("0") && ReturnCode.getCode(sfsParams.GetByte("0")) != ReturnCode.SUCCESS;
    }

    // Hands a reply no handler took to the generic result path.
    public static void HandleEventDefault(BaseEvent evt)
    {
        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        Protocol protocol = Protocol.GetProtocol(Convert.ToInt32((string)evt.Params["cmd"]));
        ReturnCode returnCode = ReturnCode.getCode(SFSObjectUtil.GetByte(sfsParams, "0"));
        NonCreateSingleton<NetworkManager>.Instance.OnRecvProtocol(returnCode == ReturnCode.SUCCESS, sfsParams, protocol, returnCode);
    }
}
