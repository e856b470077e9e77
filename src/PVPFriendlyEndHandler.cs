using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The friendly battle is over; "1" is true when this player won.
public class PVPFriendlyEndHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PVPFriendlyEnd; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        NonCreateSingleton<SceneManager>.Instance.StageClear(sfsParams.GetBool("1"));

        return true;
    }
}
