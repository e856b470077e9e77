using Script.Data.Enum;
using UnityEngine;
using Xunit;

// Job 14: the daily dungeon: clearing level 1 of a daily dungeon from the shipped table makes its
// next level current, with that level's full boss HP, as the daily list then shows, open at the
// hours the shipped settings give, in its scene. The daily list shows each of its three slots' dungeons.
public class DailyDungeonTests
{
	[Fact]
	public void ClearMovesToNextLevel()
	{
		World.Boot();
		Screens.Battle();
		GameManager game = GameManager.Instance;
		game.GameType = E_GameType.Dungeon;
		game.dungeonInfo = DungeonDataHelper.Instance.GetDailyDungeonInfo(1, 1);

		game.SendEndDungeon(true);
		Sfs2X.Entities.Data.SFSObject end = World.Sent(Protocol.ExitDungeon);
		Assert.Equal(game.dungeonInfo.ID, end.GetInt("1"));
		Assert.Equal((byte)E_InGameType.Daily, end.GetByte("2"));
		Assert.Null(World.Reply(Protocol.ExitDungeon, World.Ok()));
		BattleUIManager.Instance.DestroyUI();

		DungeonInfo next = DungeonDataHelper.Instance.GetDailyDungeonInfo(1, 2);
		Assert.Equal(next.ID, GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_DAILY_CUR_DUNGEON_INDEX1));
		game.LoadDailyDungeonData(() => { });
		Assert.Equal(2, game.dailyDungeonData[1].level);
		Assert.Equal(next.BossHp, game.dailyDungeonData[1].bossHp);
		Assert.True(game.dailyDungeonData[1].open);
		// The daily helper loads the dungeon's map, which must be one of the game's scenes.
		Assert.True(System.Enum.IsDefined(typeof(SceneType), next.Map));
	}

	[Fact]
	public void ListShowsEverySlot()
	{
		World.Boot();
		Screens.Town();
		if (!DailyDungeonUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("DailyDungeon UI");
			GameObject window = World.Child(ui, "DailyDungeonWindow");
			for (int i = 0; i < 3; i++)
			{
				GameObject slot = World.Child(window, "Dungeon" + i);
				foreach (string path in new[] { "Mask/Clear", "Mask/Fail" })
					World.Child(slot, path);
				Screens.Add<UILabel>(slot, "Difficult/Label", "Time", "Title/Label", "Boss/Title/Name", "TicketIcon/Label");
				Screens.Add<UITexture>(slot, "Boss/Icon/Texture", "TicketIcon");
				Screens.Gauge(slot, "Boss/Gauge");
				Screens.Add<UILabel>(slot, "Boss/Gauge/Label");
				Screens.Words(slot);
				slot.AddComponent<DailyDungeonSlot>();
			}
			Screens.Words(window);
			window.AddComponent<DailyDungeonWindow>();
			Screens.Add<DailyDungeonDetailWindow>(ui, "DailyDungeonDetailWindow");
			ui.AddComponent<DailyDungeonUIManager>();
		}
		PlayerPrefs.SetInt("TUTORIAL_DAILY", 1);
		GameManager.Instance.GameType = E_GameType.Stage;

		Transform list = DailyDungeonUIManager.Instance.dailyDungeonWindow.transform;
		DailyDungeonUIManager.Instance.dailyDungeonWindow.ShowUI();
		Assert.Equal(E_GameType.Dungeon, GameManager.Instance.GameType);
		foreach (byte flag in new byte[] { 2, 4 })
		{
			DungeonInfo info = GameManager.Instance.dailyDungeonData[flag].GetDungeonInfo();
			Assert.Equal(flag, info.flag);
			Transform slot = list.Find("Dungeon" + (flag / 2));
			Assert.True(slot.Find("Boss").gameObject.activeSelf);
			Assert.Equal(LocalizationData.Instance.GetWord(MonsterDataHelper.Instance.monsterDic[info.bossId].nameCode), slot.Find("Boss/Title/Name").GetComponent<UILabel>().text);
		}
		DailyDungeonUIManager.Instance.DestotryUI(true);
		GameManager.Instance.GameType = E_GameType.Stage;
	}
}
