using System.Linq;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using UnityEngine;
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

	// The 3v3 screen's Record tab shows its panel and asks the server for the 3v3 match history.
	[Fact]
	public void RecordTabAsksForTheHistory()
	{
		World.Boot();
		GameObject root = new GameObject("Battl3Window");
		foreach (string path in new[] { "Seat/HeroSlot/0", "Seat/HeroSlot/1", "Seat/HeroSlot/2", "Seat/HeroSlot/3", "Seat/EmptySlot/0",
			"Seat/EmptySlot/1", "Seat/EmptySlot/2", "Seat/EmptySlot/3", "Seat/Fight/FightPoint", "Seat/TeamBuff", "Combat/MySlot", "Record",
			"Tier/Season", "Tier/Icon", "Victory/Tier", "Victory/Point", "Victory/Continuity", "Victory/Ratio", "Center/BattleCount",
			"Center/RewardButton/Mask" })
			World.Child(root, path);
		root.AddComponent<LocalizeHelper>().varLocalIndex = new int[0];
		root.SetActive(false);
		Battl3Window window = root.AddComponent<Battl3Window>();
		window.combatListView = World.Child(root, "Combat/List").AddComponent<CUIListView>();
		window.recordListView = World.Child(root, "Record/List").AddComponent<CUIListView>();
		root.SetActive(true);

		window.TabButtonClick("1");
		Assert.Equal(6, World.Sent(Protocol.PvPHistory).GetByte("1"));
		Assert.True(root.transform.Find("Record").gameObject.activeSelf);
		Assert.False(root.transform.Find("Combat").gameObject.activeSelf);
	}
}
