using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A new update key ("1") for the next game login.
public class UpdateKeyRequestHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.UpdateKey; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        // The pending server check ends before the payload is read.
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // Replaces the key held in mServerInfo.
        NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UpdateKey = sfsParams.GetInt("1");

        return true;
    }
}
