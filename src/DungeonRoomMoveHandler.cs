using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Positions of the other heroes in the dungeon room.
public class DungeonRoomMoveHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomMove; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        // Every handler ends the pending server check before it reads the reply.
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // The params block is passed on whole, and MultiManager reads the hero positions from it.
        NonCreateSingleton<MultiManager>.Instance.OnDungeonHeroMove(sfsParams);

        return true;
    }
}
