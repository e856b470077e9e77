using System.Linq;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using Xunit;

// Job 19: PvP 3v3: a random match brings the opponent, the finished battle brings the points, and
// the points place the player in a tier of the shipped tier table.
public class PvPTests
{
	[Fact]
	public void RandomMatchThenResultThenTier()
	{
		World.Boot();
		SFSObject ask = SFSObject.NewInstance();
		ask.PutByte("1", (byte)E_InGameType.PVP_3v3);
		Protocol.StartRandomPVPBattle.Send(ask);
		World.Sent(Protocol.StartRandomPVPBattle);
		SFSObject match = World.Ok();
		match.PutInt("c", 4);
		match.PutSFSObject("2", SiegeTests.Player(4001, "Rival", 0));
		World.Reply(Protocol.StartRandomPVPBattle, match);
		EnemyBattle enemy = GameDataManager.Instance.enemyUser;
		Assert.Equal("Rival", enemy.target);
		Assert.Single(enemy.heroList);

		GameManager game = GameManager.Instance;
		game.GameType = E_GameType.Dungeon;
		game.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic.Values.First(d => d.IngameType == E_InGameType.PVP_3v3);
		game.SendEndPVP(true, enemy.userId);
		SFSObject end = World.Sent(Protocol.FinishPVPBattle);
		Assert.Equal(4001, end.GetInt("1"));
		Assert.Equal(RandomTableDataHelper.Instance.randomArr[4], end.GetInt("r"));
		SFSObject result = World.Ok();
		result.PutInt("1", 25);
		World.Reply(Protocol.FinishPVPBattle, result);

		Assert.Equal(25, GameDataManager.Instance.deltaPoint);
		Assert.Equal(TierType.Bronse, PvPTierDataHelper.Instance.GetTier(1500));
	}
}
