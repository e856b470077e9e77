using System.Linq;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using Xunit;

// Job 20: the friendly duel: a friend's challenge arrives (its match id is kept for the answer),
// then the match push sets up both sides and the duel map.
public class FriendlyDuelTests
{
	[Fact]
	public void ChallengeThenMatch()
	{
		World.Boot();
		SFSObject challenge = new SFSObject();
		challenge.PutUtfString("1", "Buddy");
		challenge.PutInt("2", 77);
		challenge.PutInt("3", 15);
		Assert.Null(World.Reply(Protocol.PVPFriendlyReceive, challenge));
		Assert.Equal(77, Globals.friendBattleMatchId);

		SFSObject match = new SFSObject();
		match.PutSFSObject("1", SiegeTests.Player(SampleAccount.UserId, "Tester", 0));
		match.PutSFSObject("2", SiegeTests.Player(5001, "Buddy", 1));
		match.PutInt("3", DungeonDataHelper.Instance.dungeonInstantDic.Values.First(d => d.IngameType == E_InGameType.PVPFriendly).ID);
		Assert.Null(World.Reply(Protocol.PVPFriendlyMatch, match));

		Assert.Equal("Buddy", GameDataManager.Instance.enemyFriend.nickname);
		GameManager game = GameManager.Instance;
		Assert.Equal(E_InGameType.PVPFriendly, game.dungeonInfo.IngameType);
		Assert.Equal(E_GameType.Dungeon, game.GameType);
	}
}
