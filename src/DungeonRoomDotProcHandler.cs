using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Damage over time in the dungeon room ("1" packed).
public class DungeonRoomDotProcHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomDotProc; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // The whole object is passed on; no key is checked here.
        NonCreateSingleton<MultiManager>.Instance.ProcessReceiveDot(sfsParams);

        return true;
    }
}
