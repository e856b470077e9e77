using Script.Data.Enum;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Joining an open-world room. The player's own reply: "1" room id, "2" random seed, "3" own user
// dungeon index, "4" the players in the room [NetworkUserInfo]; then the open-world scene loads.
// Without "0" it is another player joining ("4" with that one player).
public class DungeonRoomJoinHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomJoin; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            return true;

        bool isMine = sfsParams.ContainsKey("0");
        GameManager game = NonCreateSingleton<GameManager>.Instance;
        MultiManager multi = NonCreateSingleton<MultiManager>.Instance;
        if (isMine)
        {
            multi.openWorldRoomId = sfsParams.GetInt("1");
            multi.firstRandomSeed = sfsParams.GetInt("2");
            // The current seed restarts from the room's first seed.
            multi.curRandomSeed = multi.firstRandomSeed;
            multi.isInOpenWorld = true;
            multi.InitMonsterDataInOpenWorld();
            DungeonQuestDataHelper.Instance.InitDungeonQuest();
            // Cleared before the users in "4" are added below. Moving this after the loop would
            // drop them.
            game.InitMultiUserDic();
            game.myUserDungeonIndex = sfsParams.GetShort("3");
        }

        ISFSArray users = sfsParams.GetSFSArray("4");
        for (int i = 0; i < users.Count; i++)
        {
            NetworkUserInfo info = new NetworkUserInfo(users.GetSFSObject(i));
            game.AddMultiUserDic(info.userId, info);
            // Heroes for joining players are created only once the open world has started. Before
            // that, the players are only recorded.
            if (!isMine && multi.wasStartedOpenWorld)
                NonCreateSingleton<HeroManager>.Instance.CreateHeroInOpenWorld(info.heroList[0]);
        }

        if (isMine)
        {
            // The indexer throws KeyNotFoundException if the instant table lacks the open-world
            // id.
            game.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[Globals.openWorldDungeonIndex];
            game.GameType = E_GameType.Dungeon;
            TownUIManager.Instance.DestotryUI();
            // The scene loads last, after the room, the users and the dungeon are all set.
            game.LoadOpenWorldScene();
        }

        return true;
    }
}
