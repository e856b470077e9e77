using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 25: guild dungeon, through the guild dungeon panel. It loads the guild, then the dungeon's
// info: today's dungeon from the shipped table (its boss and recommended fight point) and the
// members' scores, ranked; a wave's score, once the server takes it, moves the player up. Once the
// day's plays are used up the enter button refuses.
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
	public void PanelShowsTodaysDungeonAndRefusesPastThePlayLimit()
	{
		World.Boot();
		GameObject panel = new GameObject("Dungeon");
		Screens.Add<UILabel>(panel, "EnterButton/State", "EnterButton/Free", "EnterButton/Ruby/Label", "EnterButton/Label", "Boss/Count", "Boss/Score",
			"Boss/Title/Name", "Boss/Info1", "Boss/Info2", "FightPoint/Label", "Element/Label");
		Screens.Add<UITexture>(panel, "Boss/Icon/Texture");
		Screens.Add<UISprite>(panel, "Element/Sprite");
		World.Child(panel, "EnterButton/Mask");
		World.Child(panel, "ElementPopup");
		Screens.Words(panel);
		GuildDungeonHelper dungeon = panel.AddComponent<GuildDungeonHelper>();

		dungeon.Invaildate();
		World.Sent(Protocol.GetMyGuildInfo);
		SFSObject guild = World.Ok();
		guild.PutSFSObject("1", GuildTests.Info(77, 3, SampleAccount.UserId));
		guild.PutSFSArray("2", World.List(GuildTests.Member(SampleAccount.UserId, true), GuildTests.Member(2001, true)));
		Assert.Null(World.Reply(Protocol.GetMyGuildInfo, guild));
		World.Sent(Protocol.GetGuildDungeonInfo);
		SFSObject info = World.Ok();
		info.PutInt("1", 57601);
		info.PutByte("2", (byte)Script.Data.Enum.BasisType.GUILD_DUNGEON_MAX_PLAY_NUM.GetInt());
		info.PutBool("3", true);
		info.PutLong("4", 0);
		info.PutBool("5", false);
		info.PutSFSArray("6", World.List(Score(SampleAccount.UserId, 120), Score(2001, 300), Score(9999, 50)));
		Assert.Null(World.Reply(Protocol.GetGuildDungeonInfo, info));

		DungeonInfo today = GameManager.Instance.dungeonInfo;
		Assert.Equal(E_InGameType.GuildDungeon, today.IngameType);
		Assert.Contains(today.recommendFightPoint.ToString(), panel.transform.Find("FightPoint/Label").GetComponent<UILabel>().text);
		Assert.Equal(LocalizationData.Instance.GetWord(MonsterDataHelper.Instance.monsterDic[today.bossId].nameCode), panel.transform.Find("Boss/Title/Name").GetComponent<UILabel>().text);
		Assert.Equal("120", panel.transform.Find("Boss/Score").GetComponent<UILabel>().text);
		GuildData data = GuildData.Instance;
		Assert.Equal(420, data.guildDungeonInfo.totalScore.Value);
		Assert.Equal(2, data.GetMyScore().rank);
		data.AddGuildDungeonScore(200);
		Assert.Equal(1, data.GetMyScore().rank);

		UILabel message = Screens.Message();
		dungeon.EnterButton();
		Assert.Equal(Screens.Word(1), message.text);
	}

	// The dungeon's reward popup lists every shipped individual reward, the highest score's too.
	[Fact]
	public void RewardPopupListsEveryIndividualReward()
	{
		World.Boot();
		GameObject popup = new GameObject("RewardPopup");
		Screens.Add<UILabel>(popup, "Window/Join30Reward/Rank/Rank");
		Screens.RewardIcon(popup, "Window/Join30Reward/Reward");
		Screens.RewardIcon(popup, "Window/JoinAllReward/Reward");
		Screens.Words(popup);
		GameObject row = World.Child(popup, "Row");
		row.SetActive(false);
		Screens.Add<UISprite>(row, "Rank/Icon");
		Screens.Add<UILabel>(row, "Rank/Rank", "Score");
		Screens.RewardIcon(row, "Reward");
		Screens.Words(row);
		row.AddComponent<GuildRankRewardSlot>();
		GuildRewardPopup screen = popup.AddComponent<GuildRewardPopup>();
		screen.scrollLeft = World.Child(popup, "Left").AddComponent<CUIListView>();
		screen.scrollRight = World.Child(popup, "Right").AddComponent<CUIListView>();
		screen.scrollLeft.m_Item = row;
		screen.scrollRight.m_Item = row;
		screen.Init();
		screen.ShowWindow();

		var rewards = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.GuildDungeonIndividualRank);
		Transform right = screen.scrollRight.transform;
		Assert.Equal(rewards.Count, right.childCount);
		Assert.StartsWith(string.Format("{0:n0}", rewards[rewards.Count - 1].condition1), right.GetChild(rewards.Count - 1).Find("Score").GetComponent<UILabel>().text);
		Object.Destroy(popup);
	}

	// In the guild dungeon the heroes are set up as a five-hero formation, as the dungeon fields
	// them.
	[Fact]
	public void GuildDungeonSetsUpFiveHeroes()
	{
		World.Boot();
		GameManager game = GameManager.Instance;
		DungeonInfo before = game.dungeonInfo;
		Script.Data.Enum.E_GameType gameType = game.GameType;
		game.GameType = Script.Data.Enum.E_GameType.Dungeon;
		game.dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57601];
		Globals.isInGame = true;

		HeroSettingType type = Extensions.CurrentHeroSettingType;
		Globals.isInGame = false;
		game.GameType = gameType;
		game.dungeonInfo = before;
		Assert.Equal(E_InGameType.GuildDungeon, DungeonDataHelper.Instance.dungeonInstantDic[57601].IngameType);
		Assert.Equal(HeroSettingType.Five, type);
	}
}
