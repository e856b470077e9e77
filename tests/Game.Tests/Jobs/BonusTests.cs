using Sfs2X.Entities.Data;
using Xunit;

// Job 31: Madeline's marble board. Its state is asked once a day (again after the server's daily
// reset): the packed board index gives the round and square, and the plays left are the daily
// maximum less the plays used.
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
		World.Reply(Protocol.MarbleInfo, reply);

		Assert.Equal(2, marble.curNumber);
		Assert.Equal(3, marble.curPos);
		Assert.Equal(Script.Data.Enum.BasisType.MARBLE_PLAY_MAX.GetInt() - 3, marble.challengeCount);
		marble.GetMarbleInfo(() => shown++);
		Assert.Equal(2, shown);
		Assert.Empty(World.Net.eventDic);

		SFSObject reset = new SFSObject();
		reset.PutBool("1", false);
		World.Reply(Protocol.ResetDaily, reset);
		marble.GetMarbleInfo(() => shown++);
		World.Sent(Protocol.MarbleInfo);
	}

	// Entering town gives the attendance day (the 28-day board wraps round while attendance is
	// on), the play time so far and the mission marks.
	[Fact]
	public void EnteringTownGivesAttendanceDayPlayTimeAndMissionMarks()
	{
		World.Boot();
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
		World.Reply(Protocol.EnterTown, town);

		Assert.Equal(1, rewards.attenceDay);
		Assert.InRange(rewards.gamePlayTime, 600, 660);
		Assert.True(MissionDataHelper.Instance.isNewWeekly);
		Assert.False(MissionDataHelper.Instance.isNewDaily);
	}

	// The bonus window's consume tab: the GetGameEventList reply is stored under the tab's value
	// as an evenTab, and the consume slots read it back under evenTab.ConsumeEvent.
	[Fact]
	public void ConsumeEventListReachesTheConsumeSlots()
	{
		World.Boot();
		SFSObject ask = SFSObject.NewInstance();
		ask.PutByte("1", (byte)BonusTab.ConsumeEvent);
		Protocol.GetGameEventList.Send(ask, (ok, sfs, code, rc) => EventDataHelper.Instance.SetEventData((evenTab)BonusTab.ConsumeEvent, sfs.GetSFSArray("1")));
		Assert.Equal(3, World.Sent(Protocol.GetGameEventList).GetByte("1"));
		SFSObject step = new SFSObject();
		step.PutInt("1", 500);
		step.PutSFSArray("2", World.List(World.Reward(RewardDataType.Ruby, 0, 50)));
		SFSObject ev = new SFSObject();
		ev.PutInt("1", 9);
		ev.PutByte("2", 0);
		ev.PutLong("3", 0);
		ev.PutLong("4", GameKeyManager.Instance.CurTime.AddDays(3).ConvertToUnixTimestamp());
		ev.PutUtfString("5", "Spend");
		ev.PutUtfString("6", "");
		ev.PutUtfString("7", "");
		ev.PutInt("8", 1);
		ev.PutSFSArray("10", World.List(step));
		ev.PutInt("11", 120);
		ev.PutInt("12", 0);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(ev));
		World.Reply(Protocol.GetGameEventList, reply);

		MissionEventData consume = (MissionEventData)EventDataHelper.Instance.GetEventData(evenTab.ConsumeEvent);
		Assert.Equal(500, consume.eventList[0].completeCount);
		Assert.Equal(1, EventDataHelper.Instance.GetCount(evenTab.ConsumeEvent));
	}
}
