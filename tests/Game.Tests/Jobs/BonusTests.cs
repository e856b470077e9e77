using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 31: bonuses. Madeline's marble board: its state is asked once a day (again after the
// server's daily reset); the packed board index gives the round and square, and the plays left are
// the daily maximum less the plays used. Entering town gives the attendance day, and the
// attendance board lists the table's days and claims today's; the play-time window shows each
// slot's rewards from the table; the bonus window's consume tab lists the event's steps and claims
// the one reached.
public class BonusTests
{
	[Fact]
	public void MarbleStateIsReadOnceADay()
	{
		World.Boot();
		MarbleDataHelper marble = MarbleDataHelper.Instance;
		marble.ResetDaily();
		int shown = 0;
		marble.GetMarbleInfo(() => shown++);
		World.Sent(Protocol.MarbleInfo);
		SFSObject reply = World.Ok();
		reply.PutByte("1", 3);
		reply.PutShort("2", 47);
		Assert.Null(World.Reply(Protocol.MarbleInfo, reply));

		Assert.Equal(2, marble.curNumber);
		Assert.Equal(3, marble.curPos);
		Assert.Equal(Script.Data.Enum.BasisType.MARBLE_PLAY_MAX.GetInt() - 3, marble.challengeCount);
		marble.GetMarbleInfo(() => shown++);
		Assert.Equal(2, shown);
		Assert.Empty(World.Net.eventDic);

		SFSObject reset = new SFSObject();
		reset.PutBool("1", false);
		Assert.Null(World.Reply(Protocol.ResetDaily, reset));
		marble.GetMarbleInfo(() => shown++);
		World.Sent(Protocol.MarbleInfo);
	}

	// Tab buttons under "TabGrid", each with its "On" mark.
	static void Tabs(GameObject window, int count)
	{
		for (int i = 0; i < count; i++)
			Screens.Tab(window, i, false);
	}

	// The attendance board's prefab; the game makes its copy when it opens the board.
	static void Board()
	{
		Screens.Town();
		if (!DailyBonusUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("DailyBonus UI");
			GameObject window = World.Child(ui, "DailyBonusWindow");
			Tabs(window, 2);
			// The play-time tab stays hidden while the attendance tab is shown.
			GameObject online = World.Child(window, "Main/OnlineReward");
			online.SetActive(false);
			Screens.Add<UILabel>(online, "Timer/Time");
			for (int i = 0; i < 8; i++)
				World.Child(online, "Table/" + i).AddComponent<OnlineSlot>();
			Screens.Words(online);
			online.AddComponent<OnlineRewardTab>();
			GameObject attendance = World.Child(window, "Main/Attendance");
			for (int i = 0; i < 28; i++)
			{
				GameObject day = World.Child(attendance, "Grid/" + i);
				Screens.RewardIcon(day, "RewardIcon");
				day.transform.Find("RewardIcon").GetComponent<UI.Helper.RewardIconHelper>().haveMask = true;
				Screens.Add<Animation>(day, "RewardIcon/Mask/Sprite");
				Screens.Add<UILabel>(day, "Num", "Vip/Label");
				day.AddComponent<AttendanceSlot>();
			}
			attendance.AddComponent<AttendanceTab>();
			Screens.Words(window);
			window.AddComponent<DailyBonusWindow>();
			ui.AddComponent<DailyBonusUIManager>();
		}
	}

	// The first entry of the day: entering town gives the attendance day (the 28-day board wraps
	// round while attendance is on), the play time so far and the mission marks, and opens the
	// attendance board, which lists the table's days and claims today's.
	[Fact]
	public void FirstEntryOpensTheAttendanceBoardAndClaimsToday()
	{
		World.Boot();
		Board();
		TownUIManager.Instance.townWindow.SetActive(true);
		NoticeUIManager.isNoticeOnShow = false;
		RewardDataHelper rewards = RewardDataHelper.Instance;
		rewards.haveAttence = true;
		World.Net.EnterTown();
		World.Sent(Protocol.EnterTown);
		SFSObject marks = new SFSObject();
		marks.PutByte("1", 0);
		marks.PutByte("2", 1);
		marks.PutByte("3", 0);
		SFSObject town = SampleAccount.EnterTown();
		town.PutInt("5", 28);
		town.PutInt("2", 600);
		town.PutByte("3", 0);
		town.PutSFSObject("4", marks);
		Assert.Null(World.Reply(Protocol.EnterTown, town));

		Assert.Equal(1, rewards.attenceDay);
		Assert.InRange(rewards.gamePlayTime, 600, 660);
		Assert.True(MissionDataHelper.Instance.isNewWeekly);
		Assert.False(MissionDataHelper.Instance.isNewDaily);
		Assert.True(DailyBonusUIManager.IsInstance);
		Transform days = DailyBonusUIManager.Instance.dailyBonusWindow.transform.Find("Main/Attendance/Grid");
		Assert.True(days.Find("27").gameObject.activeSelf);
		Assert.Equal("1", days.Find("0/Num").GetComponent<UILabel>().text);
		World.Sent(Protocol.GetLoginBonusReward);
		SFSObject claimed = World.Ok();
		claimed.PutSFSObject("1", new SFSObject());
		Assert.Null(World.Reply(Protocol.GetLoginBonusReward, claimed));
		Assert.False(rewards.haveAttence);
	}

	// The play-time window shows each slot's two rewards with their amounts.
	[Fact]
	public void PlayTimeSlotsShowTheirRewards()
	{
		World.Boot();
		Screens.Town();
		if (!OnlineRewardUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("OnlineReward UI");
			GameObject window = World.Child(ui, "OnlineRewardWindow");
			Screens.Add<UILabel>(window, "Back_Window/Back_Border/Time/Back_Timer/Timer");
			for (int i = 0; i < 8; i++)
			{
				GameObject slot = World.Child(window, "Back_Window/Back_Border/Slot/Table/" + i);
				Screens.Add<UILabel>(slot, "Time", "Item0/Amount", "Item1/Amount");
				Screens.Add<UITexture>(slot, "Item0", "Item1");
				World.Child(slot, "On");
				World.Child(slot, "Off");
			}
			Screens.Words(window);
			window.AddComponent<OnlineRewardWindow>();
			GameObject events = World.Child(ui, "EventWindow");
			World.Child(events, "NoEvent");
			Screens.Words(events);
			events.AddComponent<EventWindow>().specialEventListView = World.Child(events, "List").AddComponent<CUIListView>();
			ui.AddComponent<OnlineRewardUIManager>();
		}
		OnlineRewardWindow online = OnlineRewardUIManager.Instance.onlineRewardWindow;
		online.ShowWindow();
		World.Sent(Protocol.PlayTimeBonusInfo);
		SFSArray slots = new SFSArray();
		for (int i = 0; i < 8; i++)
		{
			SFSObject slot = new SFSObject();
			slot.PutInt("1", 62001 + i);
			slot.PutByte("2", 0);
			slots.AddSFSObject(slot);
		}
		SFSObject info = World.Ok();
		info.PutInt("1", 600);
		info.PutByte("2", 1);
		info.PutSFSArray("3", slots);
		Assert.Null(World.Reply(Protocol.PlayTimeBonusInfo, info));

		Transform first = online.transform.Find("Back_Window/Back_Border/Slot/Table/0");
		LoginReward reward = RewardDataHelper.Instance.loginRewardDic[62001];
		Assert.Equal("x" + reward.reward[0].count, first.Find("Item0/Amount").GetComponent<UILabel>().text);
		Assert.Equal("x" + reward.reward[1].count, first.Find("Item1/Amount").GetComponent<UILabel>().text);
	}

	// The bonus window's consume tab asks the event list, shows each step of the consume event and
	// claims the step reached; the list is then asked again.
	[Fact]
	public void ConsumeTabClaimsTheStepReached()
	{
		World.Boot();
		Screens.Town();
		if (!BonusUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("Bonus UI");
			GameObject window = World.Child(ui, "Window");
			Tabs(window, 4);
			World.Child(window, "NoEvent");
			World.Child(window, "Main/Button");
			Screens.Add<UILabel>(window, "Main/Title");
			GameObject step = World.Child(window, "ConsumeSlot");
			step.SetActive(false);
			Screens.Add<UILabel>(step, "Ruby/Label", "Title", "Info", "Button/Label", "Button/Need/Label");
			for (int i = 0; i < 4; i++)
				Screens.RewardIcon(step, "Reward/" + i);
			Screens.Add<UIGrid>(step, "Reward");
			World.Child(step, "Button/Mask");
			World.Child(step, "On");
			Screens.Words(step);
			step.AddComponent<ConsumeSlot>();
			Screens.Words(window);
			BonusWindow prefab = window.AddComponent<BonusWindow>();
			prefab.eventListView = World.Child(window, "Main/List").AddComponent<CUIListView>();
			prefab.slots = new GameObject[] { null, null, null, step };
			ui.AddComponent<BonusUIManager>();
		}
		BonusWindow bonus = BonusUIManager.Instance.window;
		bonus.ShowWindow(BonusTab.ConsumeEvent);
		Assert.Equal((byte)evenTab.ConsumeEvent, World.Sent(Protocol.GetGameEventList).GetByte("1"));
		SFSArray steps = new SFSArray();
		foreach (int spend in new[] { 500, 1000 })
		{
			SFSObject s = new SFSObject();
			s.PutInt("1", spend);
			s.PutSFSArray("2", World.List(World.Reward(RewardDataType.Ruby, 0, spend / 10), World.Reward(RewardDataType.Segel, 0, spend * 10),
				World.Reward(RewardDataType.Item, ItemDataHelper.Instance.GetId(eItemType.SummonStone, 1), 1), World.Reward(RewardDataType.None, 0, 0)));
			steps.AddSFSObject(s);
		}
		SFSObject ev = new SFSObject();
		ev.PutInt("1", 9);
		ev.PutByte("2", 0);
		ev.PutLong("3", 0);
		ev.PutLong("4", GameKeyManager.Instance.CurTime.AddDays(3).ConvertToUnixTimestamp());
		ev.PutUtfString("5", "Spend");
		ev.PutUtfString("6", "");
		ev.PutUtfString("7", "");
		ev.PutInt("8", 1);
		ev.PutSFSArray("10", steps);
		ev.PutInt("11", 600);
		ev.PutInt("12", 0);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(ev));
		Assert.Null(World.Reply(Protocol.GetGameEventList, reply));

		Transform list = bonus.eventListView.transform;
		Assert.Equal(2, list.childCount);
		Assert.Equal("500", list.GetChild(0).Find("Ruby/Label").GetComponent<UILabel>().text);
		Assert.True(list.GetChild(0).Find("On").gameObject.activeSelf);
		Assert.False(list.GetChild(1).Find("On").gameObject.activeSelf);

		list.GetChild(0).GetComponent<ConsumeSlot>().ButtonClick();
		Assert.Equal(9, World.Sent(Protocol.GetGameEventReward).GetInt("1"));
		Assert.Null(World.Reply(Protocol.GetGameEventReward, World.Ok()));
		Assert.Equal(1, ((MissionEventData)EventDataHelper.Instance.GetEventData(evenTab.ConsumeEvent)).rewardCount);
		Assert.Equal((byte)evenTab.ConsumeEvent, World.Sent(Protocol.GetGameEventList).GetByte("1"));
		ev.PutInt("12", 1);
		Assert.Null(World.Reply(Protocol.GetGameEventList, reply));
		Assert.False(list.GetChild(0).Find("On").gameObject.activeSelf);
	}
}
