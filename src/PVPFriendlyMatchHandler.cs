using Script.Data.Enum;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The friendly battle starts: "1" this player and "2" the opponent [NetworkUserInfo], "3" the
// battle's dungeon, "c" random index.
public class PVPFriendlyMatchHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PVPFriendlyMatch; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        GameDataManager.Instance.allyFriend = new NetworkUserInfo(sfsParams.GetSFSObject("1"));
        GameDataManager.Instance.enemyFriend = new NetworkUserInfo(sfsParams.GetSFSObject("2"));

        GameManager game = NonCreateSingleton<GameManager>.Instance;
        // Without "c", randomIndex keeps its previous value.
        if (sfsParams.ContainsKey("c"))
            game.randomIndex = sfsParams.GetInt("c");
        game.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[sfsParams.GetInt("3")];
        game.dungeonInfo.IngameType = E_InGameType.PVPFriendly;
        game.GameType = E_GameType.Dungeon;

        BasisPopupUIManager.Instance.checkWindow.Hide();
        // Records whether the battle started in the guild town; only outside it is GuildTownExit
        // called.
        Globals.friendBattleInGuildTown = Extensions.IsCurrentScene("Lobby_Town_RE");
        if (!Globals.friendBattleInGuildTown)
            NonCreateSingleton<MultiManager>.Instance.GuildTownExit(true);
        // Town UI is torn down before the dungeon map starts loading.
        TownUIManager.Instance.DestotryUI();
        LoadingManager.Load(game.dungeonInfo.Map, LoaingType.Basic);

        return true;
    }
}
