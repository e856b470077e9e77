using Sfs2X.Entities.Data;
using Xunit;

// Job 24: guild battle. The guild's info names the matched rival guild; the battle's end is
// reported with the result and both guilds.
public class GuildBattleTests
{
	[Fact]
	public void RivalIsMatchedThenResultReported()
	{
		World.Boot();
		SFSObject rival = new SFSObject();
		rival.PutInt("1", 88);
		rival.PutUtfString("2", "Walruses");
		rival.PutInt("3", 2);
		rival.PutInt("4", 5);
		rival.PutInt("5", 10);
		rival.PutInt("6", 4);
		rival.PutByte("7", 1);
		GuildTests.Load(rival);
		GuildData guild = GuildData.Instance;
		Assert.True(guild.isMatching);
		Assert.Equal("Walruses", guild.guildBattleData.enemyName);
		Assert.Equal(1, guild.guildBattleData.battleCount);

		GameManager.Instance.SendEndGuildBattle(true, guild.guildBattleData.enemyId, guild.guildInfoData.id);
		SFSObject end = World.Sent(Protocol.FinishGuildBattle);
		Assert.True(end.GetBool("1"));
		Assert.Equal(88, end.GetInt("2"));
		Assert.Equal(77, end.GetInt("3"));
	}
}
