using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "1" left the dungeon room.
public class ResultOutDungeonRoomUserHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomOutResult; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        // The server check ends first, as in the other push handlers, before the push is read.
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // Key "1" is the id of the player who left; GameManager removes that player from the multi
        // dungeon.
        NonCreateSingleton<GameManager>.Instance.ExitUserInMultiDungeon(sfsParams.GetInt("1"));

        return true;
    }
}
