using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

// Job 18: siege: the match result pushed by the server: who plays, in which order, and which
// monsters stand in the dungeon.
public class SiegeTests
{
	public static SFSObject Player(int id, string name, short index)
	{
		SFSObject hero = new SFSObject();
		hero.PutSFSObject("1", World.Hero(id * 10, World.HeroId(0)));
		hero.PutSFSArray("2", new SFSArray());
		hero.PutShort("3", index);
		SFSObject p = new SFSObject();
		p.PutInt("1", id);
		p.PutUtfString("2", name);
		p.PutInt("3", 1000);
		p.PutInt("4", id * 10);
		p.PutShort("5", index);
		p.PutSFSArray("6", World.List(hero));
		p.PutInt("8", 0);
		p.PutInt("9", 0);
		return p;
	}

	[Fact]
	public void MatchResultSetsPlayersOrderAndMonsters()
	{
		World.Boot();
		SFSObject match = new SFSObject();
		match.PutShort("1", 2);
		match.PutSFSArray("2", World.List(Player(SampleAccount.UserId, "Tester", 2), Player(3001, "Ally", 1)));
		match.PutShortArray("3", new short[] { 1, 2 });
		ByteArray monsters = new ByteArray();
		monsters.WriteShort(1);
		monsters.WriteShort(7);
		monsters.WriteInt(40002);
		match.PutByteArray("4", monsters);
		World.Reply(Protocol.SiegeMatchResult, match);

		GameManager game = GameManager.Instance;
		Assert.Equal("Ally", game.multiUsersDic[3001].nickname);
		Assert.Equal(2, game.multiUserCount);
		Assert.Equal(1, game.myMultiOrder);
		Assert.Equal(40002, game.multiMonsterLinkArr[0].dungeonMonsterIndex);
	}
}
