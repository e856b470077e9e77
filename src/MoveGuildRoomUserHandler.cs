using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A player in the guild room moved: "1" uid, "2" position in cm.
public class MoveGuildRoomUserHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.MoveGuildRoomUser; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        NonCreateSingleton<MultiManager>.Instance.OnGuildUserMove(sfsParams);

        return true;
    }
}
