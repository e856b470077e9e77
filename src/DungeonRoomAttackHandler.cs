using Sfs2X.Core;
using Sfs2X.Entities.Data;

// An attack in the dungeon room ("1" packed), played on this client.
public class DungeonRoomAttackHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomAttack; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (sfsParams.ContainsKey("1"))
            NonCreateSingleton<MultiManager>.Instance.ProcessReceiveAttack(sfsParams);

        return true;
    }
}
