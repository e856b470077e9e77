using Sfs2X.Entities.Data;
using Xunit;

// Job 25: guild dungeon. Its info ranks the members' scores; a wave's score, once the server takes
// it, is added to the player's own and the ranking is redone.
public class GuildDungeonTests
{
	static SFSObject Score(int member, int score)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", member);
		o.PutInt("2", score);
		return o;
	}

	[Fact]
	public void ScoresAreRankedAndAWaveMovesThePlayerUp()
	{
		World.Boot();
		GuildTests.Load(null);
		GuildData guild = GuildData.Instance;
		Protocol.GetGuildDungeonInfo.Send(null, (ok, sfs, code, rc) => guild.SetGuildDungeonInfo(sfs));
		World.Sent(Protocol.GetGuildDungeonInfo);
		SFSObject info = World.Ok();
		info.PutInt("1", 57800);
		info.PutByte("2", 1);
		info.PutBool("3", true);
		info.PutLong("4", 0);
		info.PutBool("5", false);
		info.PutSFSArray("6", World.List(Score(SampleAccount.UserId, 120), Score(2001, 300), Score(9999, 50)));
		World.Reply(Protocol.GetGuildDungeonInfo, info);

		Assert.Equal(420, guild.guildDungeonInfo.totalScore.Value);
		Assert.Equal(2, guild.GetMyScore().rank);
		guild.AddGuildDungeonScore(200);
		Assert.Equal(1, guild.GetMyScore().rank);
		Assert.Equal(620, guild.guildDungeonInfo.totalScore.Value);
	}
}
