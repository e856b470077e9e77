using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Another player came into the guild room ("1" as in the room snapshot).
public class JoinGuildRoomUserHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.JoinGuildRoomUser; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        NonCreateSingleton<MultiManager>.Instance.OnJoinGuildUser(sfsParams);

        return true;
    }
}
