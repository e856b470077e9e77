using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

// A monster changed target: "1" int skill, short monster index, short target index. Pings carry
// no "1".
public class DungeonRoomAIBroadcastHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomAIBroadcast; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (!sfsParams.ContainsKey("1"))
            return true;

        // Fields must be read in packing order: an int, then two shorts.
        ByteArray arr = sfsParams.GetByteArray("1");
        int skillIndex = arr.ReadInt();
        short creatureIndex = arr.ReadShort();
        // The target short is read inline after the monster index. Arguments are evaluated left to
        // right, so the order holds.
        NonCreateSingleton<MultiManager>.Instance.ReceiveMonsterTargetChange(skillIndex, creatureIndex, arr.ReadShort());

        return true;
    }
}
