using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

// An open-world monster changed state: "1" short monster index, byte state, short x and z in cm.
public class DungeonRoomAIChangeHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomAIChange; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        ByteArray arr = sfsParams.GetByteArray("1");
        short creatureIndex = arr.ReadShort();
        MonsterAIState state = arr.ReadByte().ToEnum<MonsterAIState>();
        float x = arr.ReadShort() * 0.01f;
        float z = arr.ReadShort() * 0.01f;
        NonCreateSingleton<MultiManager>.Instance.RenewMonsterAI(creatureIndex, x, z, state);

        return true;
    }
}
