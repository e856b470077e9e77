using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "1" stopped fishing; the bare reply to the player's own stop has no "1".
public class EndFishingHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.EndFishing; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (sfsParams.ContainsKey("1"))
            NonCreateSingleton<MultiManager>.Instance.OnEndFishing(sfsParams.GetInt("1"));

        return true;
    }
}
