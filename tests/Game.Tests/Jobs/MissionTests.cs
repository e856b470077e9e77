using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Xunit;

// Job 29: missions from the shipped table. A completion push marks the daily tab; the tab's list
// sets the mission's progress; claiming it clears it and hands its count on to the next step of
// its group (an achievement already reached).
public class MissionTests
{
	[Fact]
	public void CompletedMissionIsClaimedAndItsGroupMovesOn()
	{
		World.Boot();
		MissionDataHelper missions = MissionDataHelper.Instance;
		missions.isNewDaily = false;
		missions.isNewAchievement = false;
		SFSObject done = new SFSObject();
		done.PutInt("1", 81001);
		World.Reply(Protocol.MissionComplete, done);
		Assert.True(missions.isNewDaily);

		List<Mission> shown = new List<Mission>();
		SFSObject tab = SFSObject.NewInstance();
		tab.PutByte("1", (byte)MissionGroup.Daily);
		Protocol.MissionList.Send(tab, (ok, sfs, code, rc) =>
		{
			ISFSObject m = sfs.GetSFSArray("2").GetSFSObject(0);
			missions.SetMission(m.GetInt("1"), m.GetInt("2"), m.GetByte("3"), ref shown);
		});
		World.Sent(Protocol.MissionList);
		SFSObject entry = new SFSObject();
		entry.PutInt("1", 81001);
		entry.PutInt("2", 1);
		entry.PutByte("3", 1);
		SFSObject list = World.Ok();
		list.PutByte("1", 0);
		list.PutSFSArray("2", World.List(entry));
		World.Reply(Protocol.MissionList, list);
		Assert.True(Assert.Single(shown).isIng);

		missions.ClearMission(81001);
		Assert.Equal(10, missions.GetMissionPoint(MissionGroup.Daily));
		Assert.True(missions.missionDic[81002].isIng);
		Assert.True(missions.isNewAchievement);
	}

	// The daily reset push starts the daily missions over (the weekly ones only when it says so);
	// achievements keep their state.
	[Fact]
	public void DailyResetClearsDailyButKeepsAchievements()
	{
		World.Boot();
		MissionDataHelper missions = MissionDataHelper.Instance;
		missions.missionDic[81001].State = 2;
		missions.missionDic[81001].CompleteNum = 1;
		missions.missionDic[81002].State = 2;
		missions.isNewDaily = true;
		SFSObject reset = new SFSObject();
		reset.PutBool("1", false);
		World.Reply(Protocol.ResetDaily, reset);

		Assert.Equal(0, missions.missionDic[81001].State);
		Assert.Equal(0, missions.missionDic[81001].CompleteNum);
		Assert.False(missions.isNewDaily);
		Assert.Equal(2, missions.missionDic[81002].State);
	}

	// Progress counted on the client: a daily mission stops at its goal and marks its tab; an
	// achievement step counts past its goal, and once cleared its group's next step takes the count.
	[Fact]
	public void ProgressCountsToTheGoalAndMovesAlongTheGroup()
	{
		World.Boot();
		MissionDataHelper missions = MissionDataHelper.Instance;
		missions.isNewDaily = false;
		missions.AddMission(MissionID.StrengthEquip);
		Assert.False(missions.isNewDaily);
		missions.AddMission(MissionID.StrengthEquip, 5);
		Assert.True(missions.isNewDaily);
		Assert.Equal(2, missions.missionDic[70104].CompleteNum);

		missions.AddMission(MissionID.HeroMaxStrength, 2, true);
		Assert.Equal(2, missions.missionDic[70316].CompleteNum);
		missions.ClearMission(70316);
		missions.AddMission(MissionID.HeroMaxStrength, 1, true);
		Assert.Equal(3, missions.missionDic[70317].CompleteNum);
	}
}
