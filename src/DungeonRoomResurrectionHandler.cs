using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The heroes of players "1" (int[] uids) come back to life. "2" is the update block of the
// player's own paid revive.
public class DungeonRoomResurrectionHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomResurrection; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            return true;

        if (sfsParams.ContainsKey("2"))
            new GameUpdateData(sfsParams.GetSFSObject("2")).Renew(false);

        int[] uids = sfsParams.GetIntArray("1");
        for (int i = 0; i < uids.Length; i++)
        {
            PlayerController pc = NonCreateSingleton<MultiManager>.Instance.GetDungeonHeroFromUID(uids[i]);
            if (pc != null && pc.IsDie)
                pc.Revive();
        }

        return true;
    }
}
