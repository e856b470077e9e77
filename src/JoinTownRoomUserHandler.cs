using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Another player came into the town room ("1" as in the room snapshot).
public class JoinTownRoomUserHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.JoinTownRoomUser; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        NonCreateSingleton<MultiManager>.Instance.OnJoinGuildUser(sfsParams);

        return true;
    }
}
