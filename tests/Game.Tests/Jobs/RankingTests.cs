using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 21: season ranking, on the ranking board. The board shows this season's rank in each
// category and marks the hall-of-fame tab while a category's last-season reward waits; that
// category's hall of fame lists last season's players with the player's reward from the shipped
// table, where it is claimed. The reward tab lists the shipped season rewards by rank.
public class RankingTests
{
	// A player's rank: the rank mark or number, the leader hero, the name and the score.
	static GameObject Card(GameObject parent, string path)
	{
		GameObject card = World.Child(parent, path);
		Screens.Add<UISprite>(card, "Rank/Icon");
		Screens.Add<UILabel>(card, "Rank/Label", "Name", "Value");
		Screens.Add<UITexture>(card, "Profile");
		return card;
	}

	static RankingBoardWindow Open()
	{
		World.Boot();
		Screens.Town();
		if (!RankingBoardUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("RankingBoard UI");
			GameObject board = World.Child(ui, "RankingBoardWindow");
			for (int i = 0; i < 3; i++)
			{
				Screens.Add<UILabel>(board, "Tab/Grid/" + i + "/Label");
				Screens.Add<UISprite>(board, "Tab/Grid/" + i + "/On");
			}
			World.Child(board, "Tab/Grid/1/New");
			Screens.Add<UILabel>(board, "Bg/Season", "Bg/Timer");
			for (int i = 0; i < 6; i++)
				foreach (string table in new[] { "Main/Ranking/Table/", "Main/Fame/Table/" })
				{
					Screens.Add<UILabel>(board, table + i + "/Title", table + i + "/Rank");
					Screens.Add<UISprite>(board, table + i + "/Icon");
					World.Child(board, table + i + "/New");
				}
			for (int i = 0; i < 12; i++)
				Screens.Add<UILabel>(board, "Main/Reward/Grid/" + i + "/Rank", "Main/Reward/Grid/" + i + "/Count");
			Screens.Words(board);
			board.AddComponent<RankingBoardWindow>();
			foreach (string name in new[] { "RankingDescPopup", "RankingFamePopup" })
			{
				GameObject popup = World.Child(ui, name);
				popup.SetActive(false);
				Screens.Add<UILabel>(popup, "Bg/Window/Label");
				Card(popup, "MyRank");
				Screens.Words(popup);
			}
			GameObject fame = World.Child(ui, "RankingFamePopup");
			Screens.RewardIcon(fame, "MyRank/Reward");
			World.Child(fame, "MyRank/ReceiveBtn/Mask");
			Card(fame, "TopRank/Slot").AddComponent<RankingFameHelper>();
			Screens.Add<UILabel>(fame, "TopRank/Desc/Name", "TopRank/Desc/Ment1", "TopRank/Desc/Ment2");
			GameObject row = Card(fame, "Row");
			row.SetActive(false);
			row.AddComponent<RankingFameHelper>();
			ui.transform.Find("RankingDescPopup").gameObject.AddComponent<RankingDescPopup>().rankingListView = World.Child(ui, "RankingDescPopup/List").AddComponent<CUIListView>();
			RankingFamePopup popupPrefab = fame.AddComponent<RankingFamePopup>();
			popupPrefab.rankingListView = World.Child(fame, "List").AddComponent<CUIListView>();
			popupPrefab.rankingListView.m_Item = row;
			ui.AddComponent<RankingBoardUIManager>();
		}
		return RankingBoardUIManager.Instance.rankingBoardWindow;
	}

	static SFSObject Category(RankingBoardWindow.RankingType type)
	{
		SFSObject o = new SFSObject();
		o.PutByte("1", (byte)((int)type + 1));
		return o;
	}

	// This season's reply: season 5, three days left, the player 12th with 1500 in that category.
	static SFSObject Season(RankingBoardWindow.RankingType type)
	{
		SFSObject mine = Category(type);
		mine.PutLong("2", 12);
		mine.PutDouble("3", 1500);
		SFSObject season = World.Ok();
		season.PutInt("1", 5);
		season.PutLong("2", GameKeyManager.Instance.CurTime.AddDays(3).ConvertToUnixTimestamp());
		season.PutSFSArray("3", World.List(mine));
		return season;
	}

	static SFSObject Row(byte rank, string name, int point)
	{
		SFSObject o = new SFSObject();
		o.PutByte("1", rank);
		o.PutUtfString("2", name);
		o.PutInt("3", 0);
		o.PutInt("4", 30);
		o.PutInt("5", World.HeroId(0));
		o.PutInt("6", point);
		return o;
	}

	// A category that the hall of fame leaves out shows no rank in its popup, not this season's.
	[Fact]
	public void HallOfFameCategoryWithoutLastSeasonShowsNoRank()
	{
		RankingBoardWindow board = Open();
		board.TabButtonClick("0");
		board.ShowWindow();
		World.Sent(Protocol.GetSeasonRankingInfo);
		SFSObject season = Season(RankingBoardWindow.RankingType.Boss);
		Assert.Null(World.Reply(Protocol.GetSeasonRankingInfo, season));

		board.TabButtonClick("1");
		World.Sent(Protocol.GetBeforeSeasonRankingInfo);
		SFSObject fame = World.Ok();
		fame.PutSFSArray("1", World.List());
		Assert.Null(World.Reply(Protocol.GetBeforeSeasonRankingInfo, fame));
		World.Give("2", World.Hero(2101, World.HeroId(0)));
		SFSObject leader = World.Ok();
		leader.PutInt("1", 2101);
		Assert.Null(World.Reply(Protocol.SetLeaderHero, leader));
		board.FameButtonClick("2");
		World.Sent(Protocol.GetBeforeSeasonRanking);
		SFSObject list = World.Ok();
		list.PutSFSArray("1", World.List(Row(1, "First", 1500)));
		Assert.Null(World.Reply(Protocol.GetBeforeSeasonRanking, list));
		Assert.Equal("-", RankingBoardUIManager.Instance.rankingFamePopup.transform.Find("MyRank/Rank/Label").GetComponent<UILabel>().text);
		board.TabButtonClick("0");
		World.Sent(Protocol.GetSeasonRankingInfo);
		Assert.Null(World.Reply(Protocol.GetSeasonRankingInfo, season));
	}

	[Fact]
	public void BoardThenHallOfFameClaimThenRewardTab()
	{
		RankingBoardWindow board = Open();
		board.ShowWindow();
		World.Sent(Protocol.GetSeasonRankingInfo);
		SFSObject season = Season(RankingBoardWindow.RankingType.Battle);
		season.PutSFSArray("4", World.List(Category(RankingBoardWindow.RankingType.Battle)));
		Assert.Null(World.Reply(Protocol.GetSeasonRankingInfo, season));
		Assert.StartsWith("12 ", board.transform.Find("Main/Ranking/Table/4/Rank").GetComponent<UILabel>().text);
		GameObject waiting = board.transform.Find("Tab/Grid/1/New").gameObject;
		Assert.True(waiting.activeSelf);

		board.TabButtonClick("1");
		World.Sent(Protocol.GetBeforeSeasonRankingInfo);
		SFSObject last = Category(RankingBoardWindow.RankingType.Battle);
		last.PutByte("2", 3);
		last.PutInt("3", 900);
		SFSObject fame = World.Ok();
		fame.PutSFSArray("1", World.List(last));
		Assert.Null(World.Reply(Protocol.GetBeforeSeasonRankingInfo, fame));
		// The player's leader hero, whom the hall of fame shows (the sample account has no heroes).
		World.Give("2", World.Hero(2101, World.HeroId(0)));
		SFSObject leader = World.Ok();
		leader.PutInt("1", 2101);
		Assert.Null(World.Reply(Protocol.SetLeaderHero, leader));
		board.FameButtonClick("4");
		Assert.Equal(5, World.Sent(Protocol.GetBeforeSeasonRanking).GetByte("1"));
		SFSObject list = World.Ok();
		list.PutSFSArray("1", World.List(Row(2, "Second", 1200), Row(1, "First", 1500), Row(3, SampleAccount.Name, 900)));
		Assert.Null(World.Reply(Protocol.GetBeforeSeasonRanking, list));
		RankingFamePopup popup = RankingBoardUIManager.Instance.rankingFamePopup;
		Assert.Equal("Lv.30 First", popup.transform.Find("TopRank/Slot/Name").GetComponent<UILabel>().text);
		Assert.Equal("600", popup.transform.Find("MyRank/Reward/Count").GetComponent<UILabel>().text);

		Screens.RewardPopup();
		popup.ReceiveButtonClick();
		Assert.Equal(5, World.Sent(Protocol.GetSeasonRankingReward).GetByte("1"));
		int rubies = GameDataManager.Instance.userInfo.Ruby;
		Assert.Null(World.Reply(Protocol.GetSeasonRankingReward, MailTests.Claimed(600)));
		Assert.Equal(rubies + 600, GameDataManager.Instance.userInfo.Ruby);
		Assert.False(waiting.activeSelf);

		board.TabButtonClick("2");
		Transform rewards = board.transform.Find("Main/Reward/Grid");
		Assert.Equal("1000", rewards.Find("0/Count").GetComponent<UILabel>().text);
		Assert.DoesNotContain("~", rewards.Find("0/Rank").GetComponent<UILabel>().text);
		Assert.StartsWith("4~10", rewards.Find("3/Rank").GetComponent<UILabel>().text);
	}

	// The ranking reward table in the game's database: each row's category, rank and rewards.
	[Fact]
	public void RankingRewardRowsLoadFromTheirOwnTable()
	{
		World.Boot();
		GameDB.GameDatabase db = SQLiteManager.Instance.GameDatabase;
		Assert.True(db.Update("CREATE TABLE RankingRewardData (id INTEGER, contents_type INTEGER, rank INTEGER, reward_id_01 INTEGER, reward_count_01 INTEGER, "
			+ "reward_id_02 INTEGER, reward_count_02 INTEGER, reward_id_03 INTEGER, reward_count_03 INTEGER)"));
		Assert.True(db.Update("INSERT INTO RankingRewardData VALUES (1, 9, 3, 2, 600, 0, 0, 0, 0)"));
		RankingRewardDataHelper.Instance.SetDataLoad();
		db.Update("DROP TABLE RankingRewardData");
		RankingRewardInfoData row = Assert.Single(RankingRewardDataHelper.Instance.GetRankingRewardList(RankingRewardContentType.Ranking));
		Assert.Equal(3, row.rank);
		Assert.Equal(600, row.rewardCount[0]);
	}
}
