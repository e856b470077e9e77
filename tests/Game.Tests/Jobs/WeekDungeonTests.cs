using Sfs2X.Entities.Data;
using Script.Data.Enum;
using Xunit;

// Job 15: the weekly dungeon: the challenge info names the week, and clearing the current level of
// that day's dungeon (shipped table: a time attack) opens the next level; the scene is its kind's.
public class WeekDungeonTests
{
	[Fact]
	public void ClearingCurrentLevelOpensNext()
	{
		World.Boot();
		Screens.Battle();
		GameManager game = GameManager.Instance;
		GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_WEEKLY_CLEAR_LEVEL, 1);
		game.LoadChallengeData(() => { });
		World.Sent(Protocol.ChallengeModeInfo);
		SFSObject info = World.Ok();
		info.PutByte("1", 1);
		Assert.Null(World.Reply(Protocol.ChallengeModeInfo, info));
		Assert.Equal(1, game.challengeModeInfo.GetWeekNum());

		game.GameType = E_GameType.Dungeon;
		game.dungeonInfo = DungeonDataHelper.Instance.GetWeekDungeonData(game.challengeModeInfo.GetWeekNum(), 1);
		Assert.Equal(SceneName.WEEK_DUNGEON7, game.dungeonInfo.Map);
		game.SendEndDungeon(true);
		Assert.Equal(game.dungeonInfo.ID, World.Sent(Protocol.ExitDungeon).GetInt("1"));
		Assert.Null(World.Reply(Protocol.ExitDungeon, World.Ok()));
		BattleUIManager.Instance.DestroyUI();

		Assert.Equal(2, game.challengeModeInfo.weekDungeonLevel);
		Assert.Equal(2, GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_WEEKLY_CLEAR_LEVEL));
	}
}
