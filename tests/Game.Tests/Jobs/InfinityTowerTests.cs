using Sfs2X.Entities.Data;
using Script.Data.Enum;
using Xunit;

// Job 16: the infinity tower: clearing a floor below the top one reached changes nothing; clearing
// the top floor opens the next (floors from the shipped tower table).
public class InfinityTowerTests
{
	static void Clear(int floor)
	{
		GameManager.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInfiniteDic[floor];
		GameManager.Instance.SendEndDungeon(true);
		Assert.Equal(1, World.Sent(Protocol.ExitDungeon).GetInt("3"));
		World.Reply(Protocol.ExitDungeon, World.Ok());
	}

	[Fact]
	public void OnlyTheTopFloorAdvances()
	{
		World.Boot();
		GameManager game = GameManager.Instance;
		GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_INFINITE_CURRENT_LEVEL, 2);
		game.LoadChallengeData(() => { });
		World.Sent(Protocol.ChallengeModeInfo);
		SFSObject info = World.Ok();
		info.PutByte("1", 1);
		World.Reply(Protocol.ChallengeModeInfo, info);
		game.GameType = E_GameType.Dungeon;

		Clear(1);
		Assert.Equal(2, game.challengeModeInfo.infinityDungeonLevel);
		Clear(2);
		Assert.Equal(3, game.challengeModeInfo.infinityDungeonLevel);
		Assert.Equal(3, GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_INFINITE_CURRENT_LEVEL));
	}
}
