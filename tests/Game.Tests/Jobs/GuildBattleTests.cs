using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 24: guild battle. The guild's info names the matched rival guild; the battle's end is
// reported with the result, the opponent and the rival guild.
public class GuildBattleTests
{
	static SFSObject Rival()
	{
		SFSObject rival = new SFSObject();
		rival.PutInt("1", 88);
		rival.PutUtfString("2", "Walruses");
		rival.PutInt("3", 2);
		rival.PutInt("4", 5);
		rival.PutInt("5", 10);
		rival.PutInt("6", 4);
		rival.PutByte("7", 1);
		return rival;
	}

	[Fact]
	public void RivalIsMatchedThenResultReported()
	{
		World.Boot();
		GuildTests.Load(Rival());
		GuildData guild = GuildData.Instance;
		Assert.True(guild.isMatching);
		Assert.Equal("Walruses", guild.guildBattleData.enemyName);
		Assert.Equal(1, guild.guildBattleData.battleCount);

		// As the result window reports it: the opponent's user and the rival guild.
		GameDataManager.Instance.enemyUser.userId = 5001;
		GameManager.Instance.SendEndGuildBattle(true, GameDataManager.Instance.enemyUser.userId, guild.guildBattleData.enemyId);
		SFSObject end = World.Sent(Protocol.FinishGuildBattle);
		Assert.True(end.GetBool("1"));
		Assert.Equal(5001, end.GetInt("2"));
		Assert.Equal(88, end.GetInt("3"));
	}

	// The guild window's battle tab shows the rival's wins and losses (its words are not loaded
	// here, so only the numbers remain).
	[Fact]
	public void BattleTabShowsTheRivalsRecord()
	{
		World.Boot();
		GuildTests.Load(Rival());
		GameObject tab = new GameObject("GuildBattleTab");
		foreach (string path in new[] { "Ally/Texture", "Ally/Level", "Ally/Name", "Ally/Score", "Enemy/Texture", "Enemy/Level", "Enemy/Name", "Enemy/Score", "Button/Label" })
		{
			string[] names = path.Split('/');
			Transform side = tab.transform.Find(names[0]);
			if (side == null)
			{
				side = new GameObject(names[0]).transform;
				side.parent = tab.transform;
			}
			GameObject leaf = new GameObject(names[1]);
			leaf.transform.parent = side;
			if (names[1] == "Texture")
				leaf.AddComponent<UITexture>();
			else
				leaf.AddComponent<UILabel>();
		}
		tab.AddComponent<LocalizeHelper>().varLocalIndex = new int[0];
		tab.AddComponent<GuildBattleTab>().Invalidate();
		Assert.Equal("10 4", tab.transform.Find("Enemy/Score").GetComponent<UILabel>().text);
	}
}
