using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "1" left the guild room; the bare reply to the player's own exit has no "1".
public class ExitGuildRoomUserHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ExitGuildRoomUser; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (sfsParams.ContainsKey("1"))
            NonCreateSingleton<MultiManager>.Instance.OnExitGuildUser(sfsParams.GetInt("1"));

        return true;
    }
}
