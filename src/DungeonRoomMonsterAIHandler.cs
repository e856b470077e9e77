using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Util;

// The state of the open-world monsters: "1" short count, then one entry each as
// MultiManager.SetMonsterAIData reads it. Before the open world has started they are kept for
// its start.
public class DungeonRoomMonsterAIHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomMonsterAIData; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        MultiManager multi = NonCreateSingleton<MultiManager>.Instance;
        ByteArray arr = sfsParams.GetByteArray("1");
        short count = arr.ReadShort();
        for (int i = 0; i < count; i++)
        {
            OpenWorldMonsterAI ai = new OpenWorldMonsterAI();
            multi.SetMonsterAIData(arr, ai);
            if (multi.wasStartedOpenWorld)
                multi.ApplyMonsterAIData(ai);
            else
                multi.openWorldMonsterData.Add(ai);
        }

        return true;
    }
}
