using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 33: dispatch, through the dispatch window. Opening it asks the progress of the seven chapter
// slots and shows the first chapter's rewards from the shipped tables; a team is sent to an idle
// chapter and the progress is asked again. The town's own progress check lights the badge for a
// finished dispatch and for an idle slot the player's progress has opened (chapter n at stage n * 10).
public class DispatchTests
{
	public static SFSObject Slot(byte chapter, long until)
	{
		SFSObject o = new SFSObject();
		o.PutByte("1", chapter);
		o.PutLong("2", until);
		o.PutIntArray("3", new[] { 10, 0, 0 });
		return o;
	}

	// A hero card as the list and seat prefabs hold it.
	public static GameObject HeroCard(GameObject parent, string path)
	{
		GameObject card = World.Child(parent, path);
		Screens.Add<UISprite>(card, "Back", "Element", "Element/BattleStyle", "Grade/0", "Grade/1", "Grade/2", "Grade/3", "Grade/4", "Grade/5");
		Screens.Add<UITexture>(card, "Icon");
		Screens.Add<UILabel>(card, "Name", "Name/Label", "Level", "TransLevel", "Band1/Label");
		Screens.Add<UIGrid>(card, "Grade");
		World.Child(card, "Leader");
		World.Child(card, "Select");
		card.AddComponent<UnitIconSlot>();
		return card;
	}

	static DispatchWindow Open()
	{
		World.Boot();
		Screens.Town();
		if (!DispatchUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("Dispatch UI");
			GameObject window = World.Child(ui, "DispatchWindow");
			for (int i = 0; i < 3; i++)
				HeroCard(window, "Main/HeroGrid/" + i);
			Screens.Add<UILabel>(window, "Background/Window1/Label", "Main/Gauge/Label", "Time/Timer/Label", "Time/StartBtn/Label", "Reward/Label");
			Screens.Gauge(window, "Main/Gauge/Bar");
			for (int i = 0; i < 7; i++)
			{
				GameObject area = World.Child(window, "Area/Scroll/Grid/" + i);
				Screens.Add<UILabel>(area, "FightPoint", "Name", "State");
				Screens.Add<UISprite>(area, "Select");
				World.Child(area, "Mask");
				area.AddComponent<DispatchAreaHelper>();
			}
			for (int i = 0; i < 4; i++)
				Screens.RewardIcon(window, "Reward/Grid/" + i);
			foreach (string path in new[] { "HeroList/LevelSortBtn/Button/On", "HeroList/GradeSortBtn/Button/On", "Main/Mask", "Time/StartBtn/Mask" })
				World.Child(window, path);
			Screens.Add<UISprite>(window, "HeroList/GoTrainingBtn/Button/New");
			Screens.Words(window);
			DispatchWindow prefab = window.AddComponent<DispatchWindow>();
			prefab.heroListView = World.Child(window, "HeroList/List").AddComponent<CUIListView>();
			prefab.heroListView.m_Item = HeroCard(window, "HeroList/Slot");
			GameObject start = World.Child(ui, "StartPopup");
			Screens.Add<UILabel>(start, "Label");
			Screens.Words(start);
			start.AddComponent<DispatchStartPopup>();
			GameObject complete = World.Child(ui, "InstantlyCompletePopup");
			Screens.Add<UILabel>(complete, "CostLab", "TimerLab", "YesBtn/Cost");
			World.Child(complete, "YesBtn/Mask");
			Screens.Words(complete);
			complete.AddComponent<DispatchCompletePopup>();
			ui.AddComponent<DispatchUIManager>();
		}
		return DispatchUIManager.Instance.dispatchWindow;
	}

	static void Progress(params SFSObject[] slots)
	{
		World.Sent(Protocol.GetAdventureProgressInfo);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(slots));
		Assert.Null(World.Reply(Protocol.GetAdventureProgressInfo, reply));
	}

	[Fact]
	public void WindowShowsChapterRewardsAndSendsATeam()
	{
		DispatchWindow window = Open();
		World.Give("2", World.Hero(3301, 10005));
		GameDataManager.Instance.userInfo.CurrentMaxStage = 30;
		PlayerPrefs.SetInt("TUTORIAL_DISPATCH", 1);
		EquipmentDataHelper.Instance.isReceiveData = false;
		window.ShowWindow();
		World.Sent(Protocol.GetEquipmentsList);
		SFSObject gear = World.Ok();
		gear.PutSFSArray("1", new SFSArray());
		Assert.Null(World.Reply(Protocol.GetEquipmentsList, gear));
		System.DateTime now = GameKeyManager.Instance.CurTime;
		Progress(Slot(2, now.AddMinutes(-1).ConvertToUnixTimestamp()), Slot(3, now.AddHours(2).ConvertToUnixTimestamp()));

		// Chapter 1, idle, is shown: three of the four reward places are used.
		Transform rewards = window.transform.Find("Reward/Grid");
		Assert.True(rewards.Find("0").gameObject.activeSelf);
		Assert.False(rewards.Find("3").gameObject.activeSelf);
		// The area of the team still out counts down its return.
		Assert.Equal("01:59", window.transform.Find("Area/Scroll/Grid/2/Name").GetComponent<UILabel>().text);
		// An idle area shows its chapter's map name.
		Assert.Equal(LocalizationData.Instance.GetWord(50001), window.transform.Find("Area/Scroll/Grid/0/Name").GetComponent<UILabel>().text);

		window.SelectHero(3301, 0);
		window.StartButtonClick();
		DispatchUIManager.Instance.startPopup.ConfirmButtonClick();
		SFSObject start = World.Sent(Protocol.StartAdventure);
		Assert.Equal(new[] { 3301, 0, 0 }, start.GetIntArray("1"));
		Assert.Equal(1, start.GetByte("2"));
		Assert.Null(World.Reply(Protocol.StartAdventure, World.Ok()));
		Assert.Equal(Script.Data.Enum.AdventureType.Exploration, HeroDataHelper.Instance.GetHero(3301).adventureType);
		Progress(Slot(1, now.AddHours(1).ConvertToUnixTimestamp()));
		Assert.True(GameDataManager.Instance.curDispatchState[0].progress);
	}

	[Fact]
	public void SlotsFollowTheirReturnTimes()
	{
		World.Boot();
		GameDataManager data = GameDataManager.Instance;
		data.InitDispatchData();
		System.DateTime now = GameKeyManager.Instance.CurTime;
		Progress(Slot(1, now.AddMinutes(-1).ConvertToUnixTimestamp()), Slot(2, now.AddHours(2).ConvertToUnixTimestamp()), Slot(3, 0));

		Assert.True(data.curDispatchState[0].IsCompleted);
		Assert.True(data.curDispatchState[1].progress);
		Assert.False(data.curDispatchState[1].IsCompleted);
		Assert.False(data.curDispatchState[2].progress);
		Assert.Equal(10, data.curDispatchState[0].heroIndexs[0]);
		Assert.True(data.OnCompletedDispatch());
		Assert.False(data.haveBeforeTraining);

		data.userInfo.CurrentMaxStage = 25;
		Assert.False(data.OnNewDispatch());
		data.userInfo.CurrentMaxStage = 30;
		Assert.True(data.OnNewDispatch());
	}
}
