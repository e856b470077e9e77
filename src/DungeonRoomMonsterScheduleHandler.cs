using Sfs2X.Core;
using Sfs2X.Entities.Data;

// An open-world boss ("1" short monster index) appears when "2" is true and leaves otherwise.
public class DungeonRoomMonsterScheduleHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomMonsterSchedule; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        short creatureIndex = sfsParams.GetShort("1");
        // A false value removes the boss. The index is read before the branch, so both paths use
        // the same monster.
        if (sfsParams.GetBool("2"))
            NonCreateSingleton<MultiManager>.Instance.CreateBossInOpenWorld(creatureIndex);
        else
            NonCreateSingleton<MultiManager>.Instance.RemoveBossInOpenWorld(creatureIndex);

        return true;
    }
}
