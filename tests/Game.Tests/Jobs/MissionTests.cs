using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 29: missions from the shipped table, through the mission window. A completion push marks the
// daily tab; the window lists the daily missions with the server's counts; a claimed mission is
// cleared, counts toward the weekly mission of daily claims and the list is asked again; three
// completions make the bar's first reward claimable.
public class MissionTests
{
	static MissionWindow Open()
	{
		World.Boot();
		Screens.Town();
		if (!MissionUIManager.IsInstance)
		{
			GameObject window = World.Child(Screens.Prefab("Mission UI"), "MissionWindow");
			for (int i = 0; i < 3; i++)
			{
				Screens.Tab(window, i, true);
				GameObject bar = World.Child(window, "Complete/RewardGrid/" + i);
				Screens.RewardIcon(bar, "Reward");
				Screens.Add<UILabel>(bar, "Name");
				Screens.Add<UISprite>(bar, "Clear");
				World.Child(bar, "RewardBtn/Mask");
				World.Child(bar, "RewardBtn/Effect");
				Screens.Words(bar);
				bar.AddComponent<MissionCompleteSlot>();
			}
			for (int i = 0; i < 9; i++)
				Screens.Add<UISprite>(window, "Complete/CompleteGrid/" + i);
			Screens.Add<UILabel>(window, "Complete/Bg/Title/Label");
			GameObject row = World.Child(window, "Mission/Slot");
			row.SetActive(false);
			row.AddComponent<UISprite>();
			Screens.Add<UILabel>(row, "Name", "Gauge/Label");
			Screens.Gauge(row, "Gauge/Bar");
			Screens.Add<UISprite>(row, "Clear");
			for (int i = 0; i < 3; i++)
				Screens.RewardIcon(row, "RewardGrid/" + i);
			World.Child(row, "RewardBtn");
			World.Child(row, "GoBtn");
			Screens.Words(row);
			row.AddComponent<MissionSlotHelper>();
			Screens.Words(window);
			MissionWindow prefab = window.AddComponent<MissionWindow>();
			prefab.missionListView = World.Child(window, "Mission/List").AddComponent<CUIListView>();
			prefab.missionListView.m_Item = row;
			prefab.achievementListView = World.Child(window, "Achievement/List").AddComponent<CUIListView>();
			prefab.achievementListView.m_Item = row;
			window.transform.parent.gameObject.AddComponent<MissionUIManager>();
		}
		return MissionUIManager.Instance.missionWindow;
	}

	static SFSObject Entry(int id, int count, byte state)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", id);
		o.PutInt("2", count);
		o.PutByte("3", state);
		return o;
	}

	// The list the server answers for the daily tab: rewardCount bar rewards already taken.
	static void List(byte rewardCount, params SFSObject[] entries)
	{
		Assert.Equal((byte)MissionGroup.Daily, World.Sent(Protocol.MissionList).GetByte("1"));
		SFSObject list = World.Ok();
		list.PutByte("1", rewardCount);
		list.PutSFSArray("2", World.List(entries));
		Assert.Null(World.Reply(Protocol.MissionList, list));
	}

	[Fact]
	public void ClaimedMissionIsClearedAndCountsForTheWeek()
	{
		MissionWindow window = Open();
		MissionDataHelper missions = MissionDataHelper.Instance;
		missions.isNewDaily = false;
		SFSObject done = new SFSObject();
		done.PutInt("1", 70101);
		Assert.Null(World.Reply(Protocol.MissionComplete, done));
		Assert.True(missions.isNewDaily);
		int weekly = missions.missionDic[70201].CompleteNum;

		window.ShowWindow(MissionGroup.Daily);
		List(0, Entry(70101, 5, 1), Entry(70102, 0, 0));
		Transform first = window.missionListView.transform.GetChild(0);
		Assert.Equal(LocalizationData.Instance.GetString(70101), first.Find("Name").GetComponent<UILabel>().text);
		Assert.Equal("5/5", first.Find("Gauge/Label").GetComponent<UILabel>().text);
		Assert.True(first.Find("RewardBtn").gameObject.activeSelf);
		Assert.Equal(10, window.missionListView.transform.childCount);

		first.GetComponent<MissionSlotHelper>().RewardButtonClick();
		SFSObject claim = World.Sent(Protocol.MissionReward);
		Assert.Equal(70101, claim.GetInt("1"));
		Assert.Equal((byte)MissionGroup.Daily, claim.GetByte("2"));
		Assert.Null(World.Reply(Protocol.MissionReward, World.Ok()));
		World.Frames(() => missions.missionDic[70101].State == 2, 3);
		Assert.Equal(2, missions.missionDic[70101].State);
		Assert.Equal(weekly + 1, missions.missionDic[70201].CompleteNum);
		List(0, Entry(70101, 5, 2));
	}

	// Three completed missions make the bar's first reward claimable; claiming it names the tab's
	// group and asks for the list again.
	[Fact]
	public void ThreeCompletionsOpenTheBarsFirstReward()
	{
		MissionWindow window = Open();
		window.ShowWindow(MissionGroup.Daily);
		List(0, Entry(70101, 5, 2), Entry(70102, 1, 2), Entry(70103, 3, 2));
		MissionCompleteSlot first = window.transform.Find("Complete/RewardGrid/2").GetComponent<MissionCompleteSlot>();
		Assert.True(first.transform.Find("RewardBtn/Effect").gameObject.activeSelf);
		Assert.False(window.transform.Find("Complete/RewardGrid/1/RewardBtn/Effect").gameObject.activeSelf);

		first.RewardButtonClick();
		Assert.Equal((byte)MissionGroup.Daily, World.Sent(Protocol.MissionCompleteReward).GetByte("1"));
		Assert.Null(World.Reply(Protocol.MissionCompleteReward, World.Ok()));
		List(1, Entry(70101, 5, 2), Entry(70102, 1, 2), Entry(70103, 3, 2));
		Assert.True(first.transform.Find("Clear").GetComponent<UISprite>().enabled);
	}

	// Switching to the weekly tab before the daily list arrives: the late daily list is not shown as
	// the weekly one, and the weekly list is asked for.
	[Fact]
	public void LateDailyListAfterTabSwitchAsksForTheWeeklyOne()
	{
		MissionWindow window = Open();
		MissionDataHelper missions = MissionDataHelper.Instance;
		window.ShowWindow(MissionGroup.Daily);
		window.TabButtonClick("1");
		missions.isNewWeekly = false;
		List(0, Entry(70101, 5, 1));
		Assert.False(missions.isNewWeekly);
		Assert.Equal((byte)MissionGroup.Weekly, World.Sent(Protocol.MissionList).GetByte("1"));
	}

	// The daily reset push starts the daily missions over (the weekly ones only when it says so);
	// achievements keep their state.
	[Fact]
	public void DailyResetClearsDailyButKeepsAchievements()
	{
		World.Boot();
		MissionDataHelper missions = MissionDataHelper.Instance;
		missions.missionDic[70102].State = 2;
		missions.missionDic[70102].CompleteNum = 1;
		missions.missionDic[70311].State = 2;
		missions.isNewDaily = true;
		SFSObject reset = new SFSObject();
		reset.PutBool("1", false);
		Assert.Null(World.Reply(Protocol.ResetDaily, reset));

		Assert.Equal(0, missions.missionDic[70102].State);
		Assert.Equal(0, missions.missionDic[70102].CompleteNum);
		Assert.False(missions.isNewDaily);
		Assert.Equal(2, missions.missionDic[70311].State);
	}

	// Progress counted on the client: a daily mission stops at its goal and marks its tab; an
	// achievement step counts past its goal, and once cleared its group's next step takes the count.
	[Fact]
	public void ProgressCountsToTheGoalAndMovesAlongTheGroup()
	{
		World.Boot();
		MissionDataHelper missions = MissionDataHelper.Instance;
		missions.missionDic[70104].State = 0;
		missions.missionDic[70104].CompleteNum = 0;
		missions.isNewDaily = false;
		missions.AddMission(MissionID.StrengthEquip);
		Assert.False(missions.isNewDaily);
		missions.AddMission(MissionID.StrengthEquip, 5);
		Assert.True(missions.isNewDaily);
		Assert.Equal(3, missions.missionDic[70104].CompleteNum);

		missions.missionDic[70316].State = 0;
		missions.missionDic[70316].CompleteNum = 0;
		missions.AddMission(MissionID.HeroMaxStrength, 2, true);
		Assert.Equal(2, missions.missionDic[70316].CompleteNum);
		missions.ClearMission(70316);
		missions.AddMission(MissionID.HeroMaxStrength, 1, true);
		Assert.Equal(3, missions.missionDic[70317].CompleteNum);
	}

	// Keys and honor the login brings back were not bought: the purchase missions stay as they
	// were.
	[Fact]
	public void KeysAndHonorFromLoginAreNotCountedAsBought()
	{
		World.Boot();
		MissionDataHelper missions = MissionDataHelper.Instance;
		foreach (MissionID id in new[] { MissionID.BuyKey, MissionID.BuyHonor })
		{
			missions.missionDic[(int)id].State = 0;
			missions.missionDic[(int)id].CompleteNum = 0;
		}
		GameKeyManager.Instance.SetKeyPoint(0);
		GameKeyManager.Instance.SetHonorPoint(0);

		new LoginUserInfoData(SampleAccount.LoginUserInfo()).Renew();
		Assert.Equal(30, GameKeyManager.Instance.GetKeyPoint());
		Assert.Equal(10, GameKeyManager.Instance.GetHonorPoint());
		Assert.Equal(0, missions.missionDic[(int)MissionID.BuyKey].CompleteNum);
		Assert.Equal(0, missions.missionDic[(int)MissionID.BuyHonor].CompleteNum);
	}
}
