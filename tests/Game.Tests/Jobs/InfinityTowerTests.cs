using Sfs2X.Entities.Data;
using Script.Data.Enum;
using Xunit;

// Job 16: the infinity tower: clearing a floor below the top one reached changes nothing; clearing
// the top floor opens the next (floors from the shipped tower table), played in the tower's scene.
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
		Assert.Equal(SceneName.INFINITY_TOWER, game.dungeonInfo.Map);
		// The tower window lets in the floor whose id is 52000 plus the current level, with a team
		// of at least that floor's fight point.
		DungeonInfo next = DungeonDataHelper.Instance.dungeonInfiniteDic[3];
		Assert.Equal(52000 + game.challengeModeInfo.infinityDungeonLevel, next.ID);
		Assert.Equal(1500, next.limitFightPoint);
	}
}
