using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The guild room was entered; the reply is the room snapshot, as for EnterTownRoom.
public class EnterGuildRoomHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.EnterGuildRoom; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            return true;

        // Old characters are cleared and the player's own leader is made before the snapshot adds
        // the other players.
        NonCreateSingleton<MultiManager>.Instance.ClearMultiChar();
        GuildTownInit.Instance.CreateMyLeaderHero();
        NonCreateSingleton<MultiManager>.Instance.GuildTownEnter(sfsParams);
        // The server change completes only after the room is set up.
        ServerChangeHandler.CompleteServerChange();

        return true;
    }
}
