using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "1" started fishing; the bare reply to the player's own start has no "1".
public class StartFishingHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.StartFishing; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (sfsParams.ContainsKey("1"))
            NonCreateSingleton<MultiManager>.Instance.OnStartFishing(sfsParams.GetInt("1"));

        return true;
    }
}
