using Script.Data.Enum;
using Xunit;

// Job 14: the daily dungeon: clearing level 1 of a daily dungeon from the shipped table makes its
// next level current, with that level's full boss HP, as the daily list then shows, open at the
// hours the shipped settings give, in its scene.
public class DailyDungeonTests
{
	[Fact]
	public void ClearMovesToNextLevel()
	{
		World.Boot();
		Screens.Battle();
		GameManager game = GameManager.Instance;
		game.GameType = E_GameType.Dungeon;
		game.dungeonInfo = DungeonDataHelper.Instance.GetDailyDungeonInfo(1, 1);

		game.SendEndDungeon(true);
		Sfs2X.Entities.Data.SFSObject end = World.Sent(Protocol.ExitDungeon);
		Assert.Equal(game.dungeonInfo.ID, end.GetInt("1"));
		Assert.Equal((byte)E_InGameType.Daily, end.GetByte("2"));
		Assert.Null(World.Reply(Protocol.ExitDungeon, World.Ok()));
		BattleUIManager.Instance.DestroyUI();

		DungeonInfo next = DungeonDataHelper.Instance.GetDailyDungeonInfo(1, 2);
		Assert.Equal(next.ID, GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX1));
		game.LoadDailyDungeonData(() => { });
		Assert.Equal(2, game.dailyDungeonData[1].level);
		Assert.Equal(next.BossHp, game.dailyDungeonData[1].bossHp);
		Assert.True(game.dailyDungeonData[1].open);
		// The daily helper loads the dungeon's map, which must be one of the game's scenes.
		Assert.True(System.Enum.IsDefined(typeof(SceneType), next.Map));
	}
}
