using Sfs2X.Entities.Data;
using Script.Data.Enum;
using UnityEngine;
using Xunit;

// Job 15: the weekly dungeon: the challenge info names the week, and clearing the current level of
// that day's dungeon (shipped table: a time attack) opens the next level; the scene is its kind's.
// The window shows every weekday's dungeon, up each level its right arrow steps to.
public class WeekDungeonTests
{
	[Fact]
	public void ClearingCurrentLevelOpensNext()
	{
		World.Boot();
		Screens.Battle();
		GameManager game = GameManager.Instance;
		// Level 1 cleared before the run; the clear below moves it to 2.
		GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_WEEKLY_CLEAR_LEVEL, 1);
		game.LoadChallengeData(() => { });
		World.Sent(Protocol.ChallengeModeInfo);
		SFSObject info = World.Ok();
		// Week 1, which GetWeekNum reads back.
		info.PutByte("1", 1);
		Assert.Null(World.Reply(Protocol.ChallengeModeInfo, info));
		Assert.Equal(1, game.challengeModeInfo.GetWeekNum());

		game.GameType = E_GameType.Dungeon;
		// Level 1 of that week's dungeon: the current level, whose clear opens the next.
		game.dungeonInfo = DungeonDataHelper.Instance.GetWeekDungeonData(game.challengeModeInfo.GetWeekNum(), 1);
		Assert.Equal(SceneName.WEEK_DUNGEON7, game.dungeonInfo.Map);
		game.SendEndDungeon(true);
		// The exit carries the cleared dungeon's id.
		Assert.Equal(game.dungeonInfo.ID, World.Sent(Protocol.ExitDungeon).GetInt("1"));
		Assert.Null(World.Reply(Protocol.ExitDungeon, World.Ok()));
		BattleUIManager.Instance.DestroyUI();

		Assert.Equal(2, game.challengeModeInfo.weekDungeonLevel);
		Assert.Equal(2, GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_WEEKLY_CLEAR_LEVEL));
	}

	[Fact]
	public void WindowShowsEachDayUpItsLevels()
	{
		World.Boot();
		Screens.Town();
		if (!WeekDungeonUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("WeekDungeon UI");
			GameObject screen = World.Child(ui, "WeekDungeonWindow");
			for (int i = 0; i < 4; i++)
			{
				Screens.UnitIcon(screen, "Seat/HeroSlot/" + i);
				World.Child(screen, "Seat/EmptySlot/" + i);
				Screens.RewardIcon(screen, "Week/Reward/Grid/" + i);
			}
			Screens.TeamBuff(screen, "Seat/TeamBuff");
			Screens.Add<UILabel>(screen, "Seat/Fight/FightPoint", "Week/Mission/Label", "Week/EnterButton/Cost", "Week/Notice", "Week/Difficult/Label", "TopAnchor/Title");
			Screens.Add<UIGrid>(screen, "Week/Reward/Grid");
			World.Child(screen, "Week/EnterButton/Mask");
			World.Child(screen, "Week/RepeatButton/Mask");
			Screens.Add<UITexture>(screen, "Background/Mask");
			Screens.Words(screen);
			screen.AddComponent<WeekDungeonWindow>();
			ui.AddComponent<WeekDungeonUIManager>();
		}
		PlayerPrefs.SetInt("TUTORIAL_WEEK", 1);
		// Level 2 cleared, so the window opens on it and the right arrow steps to 3, then 4.
		GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_WEEKLY_CLEAR_LEVEL, 2);
		WeekDungeonWindow window = WeekDungeonUIManager.Instance.weekDungeonWindow;
		Transform count = window.transform.Find("Week/Reward/Grid/0/Count");

		// Days 3 to 7: each day's title word is 84442 + day, so 84445 for day 3 and 84449 for day
		// 7.
		for (byte day = 3; day <= 7; day++)
		{
			GameManager.Instance.LoadChallengeData(() => { });
			World.Sent(Protocol.ChallengeModeInfo);
			SFSObject info = World.Ok();
			info.PutByte("1", day);
			Assert.Null(World.Reply(Protocol.ChallengeModeInfo, info));
			window.ShowUI();
			Assert.Equal(LocalizationData.Instance.GetWord(84442 + day), window.transform.Find("TopAnchor/Title").GetComponent<UILabel>().text);
			for (int level = 3; level <= 4; level++)
			{
				window.RightButton();
				// The first reward's count is level * 100: 300, then 400.
				Assert.Equal((level * 100).ToString(), count.GetComponent<UILabel>().text);
				// Levels past the one cleared keep the enter button masked.
				Assert.True(window.transform.Find("Week/EnterButton/Mask").gameObject.activeSelf);
			}
		}
		WeekDungeonUIManager.Instance.DestoryUI(false);
		// Put back, so later tests start from stage play.
		GameManager.Instance.GameType = E_GameType.Stage;
	}
}
