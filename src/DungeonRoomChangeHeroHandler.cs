using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A player in the open world changed hero: "1" the player [NetworkUserInfo]. The new hero takes
// the place of the old one.
public class DungeonRoomChangeHeroHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomChangeHero; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams) || !sfsParams.ContainsKey("1"))
            return true;

        NetworkUserInfo info = new NetworkUserInfo(sfsParams.GetSFSObject("1"));
        GameManager game = NonCreateSingleton<GameManager>.Instance;
        PlayerController old = NonCreateSingleton<MultiManager>.Instance.GetDungeonHeroFromUID(info.userId);
        if (old != null)
        {
            // Read before the old hero is removed. The new hero starts from the old one's last
            // sent position.
            info.heroList[0].lastSendPos = old.transform.position;
            NonCreateSingleton<MultiManager>.Instance.RemoveDungeonHeroFromUID(info.userId);
        }
        // The user entry is replaced rather than updated, so no stale data stays.
        if (game.multiUsersDic.ContainsKey(info.userId))
            game.RemoveMultiUserDic(info.userId);
        game.AddMultiUserDic(info.userId, info);
        // Only the first hero in the list is created.
        NonCreateSingleton<HeroManager>.Instance.CreateHeroInOpenWorld(info.heroList[0]);

        return true;
    }
}
