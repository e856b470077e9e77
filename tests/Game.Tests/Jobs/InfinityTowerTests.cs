using Sfs2X.Entities.Data;
using Script.Data.Enum;
using UnityEngine;
using Xunit;

// Job 16: the infinity tower. The tower window lists the floors of the shipped tower table with
// their rewards and lets the team in on the floor reached; clearing a floor below the top one
// reached changes nothing, clearing the top floor opens the next, played in the tower's scene.
public class InfinityTowerTests
{
	static void Clear(int floor)
	{
		GameManager.Instance.dungeonInfo = DungeonDataHelper.Instance.dungeonInfiniteDic[floor];
		GameManager.Instance.SendEndDungeon(true);
		Assert.Equal(1, World.Sent(Protocol.ExitDungeon).GetInt("3"));
		Assert.Null(World.Reply(Protocol.ExitDungeon, World.Ok()));
		BattleUIManager.Instance.DestroyUI();
	}

	// The floor reached, kept in the player's stats, read when the challenge menu asks its info
	// (the week's number).
	static void Reached(int floor)
	{
		GameDataManager.Instance.SetStatData(GameStatKey.DUNGEON_INFINITE_CURRENT_LEVEL, floor);
		GameManager.Instance.LoadChallengeData(() => { });
		World.Sent(Protocol.ChallengeModeInfo);
		SFSObject info = World.Ok();
		info.PutByte("1", 1);
		Assert.Null(World.Reply(Protocol.ChallengeModeInfo, info));
	}

	static InfinityTowerWindow Open()
	{
		World.Boot();
		Screens.Town();
		if (!InfinityUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("Infinity UI");
			GameObject window = World.Child(ui, "InfinityTowerWindow");
			for (int i = 0; i < 4; i++)
			{
				GameObject seat = World.Child(window, "Seat/HeroSlot/" + i);
				Screens.Add<UISprite>(seat, "Back", "Slot", "Element", "Element/BattleStyle", "Leader", "Grade/Grid/0", "Grade/Grid/1", "Grade/Grid/2", "Grade/Grid/3",
					"Grade/Grid/4", "Grade/Grid/5");
				Screens.Add<UITexture>(seat, "Icon");
				Screens.Add<UILabel>(seat, "Name", "Name/Label", "Level");
				Screens.Add<UIGrid>(seat, "Grade/Grid");
				seat.AddComponent<UnitIcon>();
				World.Child(window, "Seat/EmptySlot/" + i);
			}
			Screens.TeamBuff(window, "Seat/TeamBuff");
			Screens.Add<UILabel>(window, "Seat/Fight/FightPoint", "EnterButton/Cost");
			World.Child(window, "EnterButton/Mask");
			World.Child(window, "RepeatButton/Mask");
			Screens.Words(window);
			GameObject floor = World.Child(window, "Floor");
			World.Child(floor, "Clear");
			Screens.Add<UILabel>(floor, "Title/Label", "Title/FightPoint");
			Screens.Add<UIToggle>(floor, "Toggle");
			for (int i = 0; i < 3; i++)
				Screens.RewardIcon(floor, "Reward" + i);
			Screens.Words(floor);
			floor.AddComponent<InfinityTowerHelper>();
			InfinityTowerWindow prefab = window.AddComponent<InfinityTowerWindow>();
			prefab.ItemList = World.Child(window, "List").AddComponent<CUIListView>();
			prefab.ItemList.m_Item = floor;
			ui.AddComponent<InfinityUIManager>();
		}
		return InfinityUIManager.Instance.infinityWindow;
	}

	[Fact]
	public void WindowLetsTheTeamInOnTheFloorReached()
	{
		InfinityTowerWindow window = Open();
		World.Give("2", World.Hero(3501, 10005));
		UserInfo user = GameDataManager.Instance.userInfo;
		user.GetTeamInfo().EquipHeroList = new[] { 3501, 0, 0 };
		user.CurrentMaxStage = 3;
		GameKeyManager.Instance.HonorPoint = 50;
		PlayerPrefs.SetInt("TUTORIAL_INFINITY", 1);
		Reached(1);
		window.InfinityTowerInit();
		Transform first = window.ItemList.transform.GetChild(0);
		Assert.True(first.Find("Reward1").gameObject.activeSelf);
		Assert.Equal(DungeonDataHelper.Instance.dungeonInfiniteDic.Count, window.ItemList.transform.childCount);

		window.StartButton();
		SFSObject enter = World.Sent(Protocol.EnterDungeon);
		Assert.Equal((byte)E_InGameType.InfiniteTower, enter.GetByte("1"));
		Assert.Equal(52001, enter.GetInt("2"));
		// Once in, the window's hook loads the tower's scene, which is not played here.
		Protocol.ServerCallbackEvent = null;
	}

	[Fact]
	public void OnlyTheTopFloorAdvances()
	{
		World.Boot();
		Screens.Battle();
		GameManager game = GameManager.Instance;
		Reached(2);
		game.GameType = E_GameType.Dungeon;

		Clear(1);
		Assert.Equal(2, game.challengeModeInfo.infinityDungeonLevel);
		Clear(2);
		Assert.Equal(3, game.challengeModeInfo.infinityDungeonLevel);
		Assert.Equal(3, GameDataManager.Instance.GetStatData(GameStatKey.DUNGEON_INFINITE_CURRENT_LEVEL));
		Assert.Equal(SceneName.INFINITY_TOWER, game.dungeonInfo.Map);
		// The tower window lets in the floor whose id is 52000 plus the current level, with a team
		// of at least that floor's fight point.
		DungeonInfo next = DungeonDataHelper.Instance.dungeonInfiniteDic[3];
		Assert.Equal(52000 + game.challengeModeInfo.infinityDungeonLevel, next.ID);
		Assert.Equal(1500, next.limitFightPoint);
	}

	// The tower's honor was last spent one and a half cooldowns ago: the update that brings it
	// adds the one point earned since, not a full gauge.
	[Fact]
	public void HonorRefillAddsOnlyThePointEarned()
	{
		World.Boot();
		GameKeyManager keys = GameKeyManager.Instance;
		SFSObject honor = new SFSObject();
		honor.PutInt("1", 5);
		honor.PutLong("2", keys.CurTime.AddSeconds(-BasisType.HONOR_COOLTIME.GetInt() * 1.5).ConvertToUnixTimestamp());
		SFSObject update = new SFSObject();
		update.PutSFSObject("16", honor);
		new GameUpdateData(update, true).Renew(false);
		World.Frames(() => false, 0.2f);
		Assert.Equal(6, keys.GetHonorPoint());
	}
}
