using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A monster's drop ("1" update block) goes to the run's loot.
public class DungeonRoomMonsterDropItemHandler : EventHandlerBase
{
    /// <summary>
    /// The boss reward handler overrides this code and reuses the handling below.
    /// </summary>
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomMonsterDropItem; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        GameUpdateData gameUpdateData = new GameUpdateData(sfsParams.GetSFSObject("1"), false);
        // The block is renewed before its rewards are added to the run's loot.
        gameUpdateData.Renew(false);
        NonCreateSingleton<MultiManager>.Instance.AddOpenWorldReward(gameUpdateData.rewards);

        return true;
    }
}
