using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The siege party is complete: "1" own user dungeon index, "2" the players [NetworkUserInfo],
// "3" short[] their order, "4" the monster links (GameManager.SetMonsterLink).
public class SiegeMatchResultHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.SiegeMatchResult; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        GameManager game = NonCreateSingleton<GameManager>.Instance;
        // The player map is emptied before the new party is added.
        game.InitMultiUserDic();
        game.myUserDungeonIndex = sfsParams.GetShort("1");
        ISFSArray users = sfsParams.GetSFSArray("2");
        for (int i = 0; i < users.Count; i++)
        {
            NetworkUserInfo info = new NetworkUserInfo(users.GetSFSObject(i));
            // Players are keyed by userId.
            game.AddMultiUserDic(info.userId, info);
        }
        game.SetMultiOrder(sfsParams.GetShortArray("3"));
        game.SetMonsterLink(sfsParams.GetByteArray("4"));
        // A new siege always starts at zone 1, so the next-zone step disables obstacle 0 first.
        game.SetMultiZoneIndex(1);

        // The popup is hidden and the town UI is torn down before the dungeon map loads.
        BaseUIManager<SiegeUIManager>.Instance.siegeWindow.matchingPopup.HidePopup();
        TownUIManager.Instance.DestotryUI();
        LoadingManager.Load(game.dungeonInfo.Map, LoaingType.Basic);

        return true;
    }
}
