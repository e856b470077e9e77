using Sfs2X.Entities.Data;
using Script.Data.Enum;
using Xunit;

// Job 17: the world boss: the damage dealt is reported at the end, and the server's ranking reward
// is paid to the player.
public class WorldBossTests
{
	[Fact]
	public void DamageReportedAndRewardPaid()
	{
		World.Boot();
		GameManager game = GameManager.Instance;
		game.GameType = E_GameType.Dungeon;
		game.dungeonInfo = new DungeonInfo { ID = 59001, IngameType = E_InGameType.WorldBoss };
		game.totalWorldbossDamage = 12345f;

		game.SendEndWorldBoss();
		SFSObject end = World.Sent(Protocol.EndWorldBossBattle);
		Assert.Equal(59001, end.GetInt("1"));
		Assert.Equal(12345, end.GetInt("2"));
		SFSObject goods = new SFSObject();
		goods.PutInt("2", 777);
		SFSObject update = new SFSObject();
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutInt("1", 3);
		reply.PutInt("2", 12345);
		reply.PutInt("3", 99999);
		reply.PutSFSObject("4", update);
		World.Reply(Protocol.EndWorldBossBattle, reply);

		Assert.Equal(777, GameDataManager.Instance.userInfo.Ruby);
	}
}
