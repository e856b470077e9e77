using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "1" changed the hero shown in the room to hero "2" (netId "3"); the model is rebuilt.
public class ChangeGuildRoomHeroHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.BroadCastChangeRoomHero; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        int id = sfsParams.GetInt("1");
        MultiCharacter mc;
        // The player's own change and players missing from the room's list are dropped, so only
        // known other players are rebuilt.
        if (id == GameDataManager.Instance.userInfo.ID || !NonCreateSingleton<MultiManager>.Instance.MultiCharDatas.TryGetValue(id, out mc))
            return true;

        mc.heroId = sfsParams.GetInt("2");
        mc.heroNetId = sfsParams.GetInt("3");
        // Both ids are set on the entry before the player is rebuilt from it.
        NonCreateSingleton<MultiManager>.Instance.CreateMultiPlayer(mc);

        return true;
    }
}
