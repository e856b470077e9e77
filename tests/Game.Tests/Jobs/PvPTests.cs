using System;
using Sfs2X.Entities.Data;
using Script.Data.Enum;
using UnityEngine;
using Xunit;

// Job 19: PvP 3v3 on its screen: the challenge tab shows the free tickets against the shipped cap,
// a random match brings the opponent and loads the battle, the finished battle brings the points,
// and the points place the player in a tier of the shipped tier table, whose seven tiers the help
// button lists. Keeping a win streak costs the shipped ruby price and is refused below it; the
// record tab asks for the match history, and a history row's challenge fights that player.
public class PvPTests
{
	// The 3v3 screen as its prefab holds it (its team seats, tabs, labels and own ranking row).
	static Battl3Window Window()
	{
		GameObject root = new GameObject("Battl3Window");
		foreach (string path in new[] { "Seat/HeroSlot/0", "Seat/HeroSlot/1", "Seat/HeroSlot/2", "Seat/HeroSlot/3", "Seat/EmptySlot/0",
			"Seat/EmptySlot/1", "Seat/EmptySlot/2", "Seat/EmptySlot/3", "Seat/Fight/FightPoint", "Seat/TeamBuff", "Record", "Center/RewardButton/Mask" })
			World.Child(root, path);
		Screens.Add<UILabel>(root, "Tier/Season", "Victory/Tier", "Victory/Point", "Victory/Continuity", "Victory/Ratio", "Center/BattleCount");
		Screens.Add<UISprite>(root, "Tier/Icon");
		GameObject mine = World.Child(root, "Combat/MySlot");
		Screens.Add<UITexture>(mine, "Icon/Icon");
		Screens.Add<UISprite>(mine, "Ranker", "Icon/Back", "Icon/Element", "Icon/Element/BattleStyle", "Icon/GradeGrid/0", "Icon/GradeGrid/1",
			"Icon/GradeGrid/2", "Icon/GradeGrid/3", "Icon/GradeGrid/4", "Icon/GradeGrid/5");
		Screens.Add<UILabel>(mine, "Rank", "Name", "Score");
		Screens.Add<UIGrid>(mine, "Icon/GradeGrid");
		Screens.Words(mine);
		mine.AddComponent<CombatSlotHelper>();
		Screens.Words(root);
		root.SetActive(false);
		Battl3Window window = root.AddComponent<Battl3Window>();
		window.combatListView = World.Child(root, "Combat/List").AddComponent<CUIListView>();
		window.recordListView = World.Child(root, "Record/List").AddComponent<CUIListView>();
		root.SetActive(true);
		return window;
	}

	[Fact]
	public void TicketsThenRandomMatchThenResultThenTier()
	{
		World.Boot();
		Screens.Town();
		Screens.Loading();
		World.Give("2", World.Hero(1901, World.HeroId(0)));
		SFSObject leader = new SFSObject();
		leader.PutInt("1", 1901);
		Assert.Null(World.Reply(Protocol.SetLeaderHero, leader));
		HeroDataHelper.Instance.SetAutoSeat3(2, () => { });
		World.Sent(Protocol.ChangeHeroSetting);
		Assert.Null(World.Reply(Protocol.ChangeHeroSetting, World.Ok()));

		Battl3Window window = Window();
		window.TabButtonClick("0");
		Assert.Equal(6, World.Sent(Protocol.GetBattleRanking).GetByte("1"));
		SFSObject mine = new SFSObject();
		mine.PutInt("1", 12);
		mine.PutByte("2", 2);
		mine.PutLong("3", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
		mine.PutInt("4", 2600);
		mine.PutInt("5", 3);
		mine.PutInt("6", 1);
		mine.PutInt("7", 2);
		mine.PutByte("8", 0);
		mine.PutByte("9", 1);
		mine.PutInt("10", 3);
		SFSObject ranking = World.Ok();
		ranking.PutSFSObject("1", mine);
		ranking.PutSFSArray("2", new SFSArray());
		Assert.Null(World.Reply(Protocol.GetBattleRanking, ranking));
		// Two of the five free tickets, the next one due within the shipped refill time.
		Assert.Contains(" 2/5 (", window.transform.Find("Center/BattleCount").GetComponent<UILabel>().text);
		Assert.EndsWith(" " + TierType.Silver.GetTierName(), window.transform.Find("Victory/Tier").GetComponent<UILabel>().text);

		window.RandomButtonClick();
		Assert.Equal(6, World.Sent(Protocol.StartRandomPVPBattle).GetByte("1"));
		SFSObject match = World.Ok();
		match.PutInt("c", 4);
		match.PutSFSObject("2", SiegeTests.Player(4001, "Rival", 0));
		Assert.Null(World.Reply(Protocol.StartRandomPVPBattle, match));
		EnemyBattle enemy = GameDataManager.Instance.enemyUser;
		Assert.Equal("Rival", enemy.target);
		Assert.Single(enemy.heroList);
		World.Frames(() => !LoadingManager.IsLoading);

		GameManager game = GameManager.Instance;
		Assert.Equal(E_GameType.Dungeon, game.GameType);
		Assert.Equal(E_InGameType.PVP_3v3, game.dungeonInfo.IngameType);
		game.SendEndPVP(true, enemy.userId);
		SFSObject end = World.Sent(Protocol.FinishPVPBattle);
		Assert.Equal(4001, end.GetInt("1"));
		Assert.Equal(RandomTableDataHelper.Instance.randomArr[4], end.GetInt("r"));
		SFSObject result = World.Ok();
		result.PutInt("1", 25);
		Screens.Battle();
		Assert.Null(World.Reply(Protocol.FinishPVPBattle, result));
		BattleUIManager.Instance.DestroyUI();

		Assert.Equal(25, GameDataManager.Instance.deltaPoint);
		Assert.Equal(TierType.Bronse, PvPTierDataHelper.Instance.GetTier(1500));
	}

	[Fact]
	public void KeepingTheStreakNeedsTheRubyPrice()
	{
		World.Boot();
		GameObject root = new GameObject("Battle3WinKeepPopup");
		Screens.Add<UILabel>(root, "Point", "Cost");
		Screens.Words(root);
		Battle3WinKeepPopup popup = root.AddComponent<Battle3WinKeepPopup>();
		popup.Init();
		popup.ShowWindow();
		int price = int.Parse(root.transform.Find("Cost").GetComponent<UILabel>().text.Substring(1));
		Assert.InRange(price, 1, 100);

		GameObject refusal = Screens.Refusal();
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Dia, price - 1);
		popup.KeepButtonClick();
		Assert.True(refusal.activeSelf);
		Assert.DoesNotContain(Protocol.ContinueWinCount, World.Net.SentCommendList);
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Dia, price);
		popup.KeepButtonClick();
		World.Sent(Protocol.ContinueWinCount);
	}

	// The 3v3 screen's popups as the Battle3 UI prefab holds them, where its manager is made from.
	static void Popups()
	{
		if (!AssetBundleManager.Instance.BundleObjList.ContainsKey("battle3 ui"))
		{
			GameObject ui = Screens.Prefab("Battle3 UI");
			World.Child(ui, "Battl3Window");
			GameObject info = World.Child(ui, "RewardInfoPopup");
			for (int i = 0; i < 7; i++)
				foreach (string part in new[] { "Icon", "Name", "Count", "Reward0", "Reward1" })
					World.Child(info, "ScrollBg/Scroll/Grid/" + i + "/" + part);
			Screens.Words(info);
			info.AddComponent<Battle3RewardInfoPopup>();
			GameObject receive = World.Child(ui, "RewardReceivePopup");
			foreach (string part in new[] { "Icon", "Tier", "Season", "Reward0", "Reward1" })
				World.Child(receive, part);
			Screens.Words(receive);
			receive.AddComponent<Battle3RewardReceivePopup>();
			GameObject help = World.Child(ui, "HelpWindow");
			Screens.Add<UILabel>(help, "ScrollBack/Scroll/Label");
			for (int i = 0; i < 7; i++)
				Screens.Add<UILabel>(help, "Tier/Grid/" + i + "/Score", "Tier/Grid/" + i + "/Name");
			Screens.Words(help);
			help.AddComponent<BattleHelpWindow>();
			ui.AddComponent<Battle3UIManager>();
		}
	}

	// The help button lists the seven shipped tiers with the points each starts at.
	[Fact]
	public void HelpListsTheSevenTiers()
	{
		World.Boot();
		Popups();
		Window().HelpButtonClick();
		Transform grid = Battle3UIManager.Instance.helpPopup.transform.Find("Tier/Grid");
		Assert.Equal("2000P", grid.Find("2/Score").GetComponent<UILabel>().text);
		Assert.Equal("6000P", grid.Find("6/Score").GetComponent<UILabel>().text);
		Assert.Equal(TierType.Challenger.GetTierName(), grid.Find("6/Name").GetComponent<UILabel>().text);
		GameManager.Instance.BackUI();
		Battle3UIManager.Instance.DestroyUI();
	}

	// The 3v3 screen's Record tab shows its panel and asks the server for the 3v3 match history.
	[Fact]
	public void RecordTabAsksForTheHistory()
	{
		World.Boot();
		Battl3Window window = Window();

		window.TabButtonClick("1");
		Assert.Equal(6, World.Sent(Protocol.PvPHistory).GetByte("1"));
		Assert.True(window.transform.Find("Record").gameObject.activeSelf);
		Assert.False(window.transform.Find("Combat").gameObject.activeSelf);
	}

	// The challenge button of a history row asks to fight that player; the answer brings them and
	// loads the 3v3 battle.
	[Fact]
	public void ChallengeFromTheHistoryFightsThatPlayer()
	{
		World.Boot();
		Screens.Town();
		Screens.Loading();
		Popups();
		GameObject row = new GameObject("RecordRow");
		Screens.Add<UITexture>(row, "Icon/Icon");
		Screens.Add<UILabel>(row, "Name", "Fight/Label", "Timer");
		Screens.Add<UISprite>(row, "Icon/Back", "Icon/Element", "Icon/Element/BattleStyle", "Icon/GradeGrid/0", "Icon/GradeGrid/1", "Icon/GradeGrid/2",
			"Icon/GradeGrid/3", "Icon/GradeGrid/4", "Icon/GradeGrid/5");
		Screens.Add<UIGrid>(row, "Icon/GradeGrid");
		World.Child(row, "Win");
		World.Child(row, "Lose");
		Screens.Words(row);
		CombatRecordHelper record = row.AddComponent<CombatRecordHelper>();
		record.Invalidate(new CombatHistoryInfo { userId = 4002, profileIndex = World.HeroId(0), name = "Rival", heroGrade = 1 }, E_InGameType.PVP_3v3);

		// A hero seated in the 3v3 team for the click only, so the other cases find the team as it was.
		int[] team = GameDataManager.Instance.userInfo.GetTeamInfo(2).EquipHeroList;
		int seated = team[0];
		team[0] = 1902;
		record.ChallengeButtonClick();
		team[0] = seated;
		SFSObject asked = World.Sent(Protocol.StartRandomPVPBattle);
		Assert.Equal(4002, asked.GetInt("1"));
		Assert.Equal((byte)E_InGameType.PVP_3v3, asked.GetByte("2"));
		SFSObject match = World.Ok();
		match.PutSFSObject("2", SiegeTests.Player(4002, "Rival", 0));
		Assert.Null(World.Reply(Protocol.StartRandomPVPBattle, match));
		World.Frames(() => !LoadingManager.IsLoading);
		Assert.Equal(4002, GameDataManager.Instance.enemyUser.userId);
		Assert.Equal(E_GameType.Dungeon, GameManager.Instance.GameType);
		Assert.Equal(E_InGameType.PVP_3v3, GameManager.Instance.dungeonInfo.IngameType);
		UnityEngine.Object.Destroy(row);
	}
}
