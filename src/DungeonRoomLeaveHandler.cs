using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "1" went to another open-world scene: the hero leaves this one.
public class DungeonRoomLeaveHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomSceneLeave; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        NonCreateSingleton<MultiManager>.Instance.RemoveDungeonHeroFromUID(sfsParams.GetInt("1"));

        return true;
    }
}
