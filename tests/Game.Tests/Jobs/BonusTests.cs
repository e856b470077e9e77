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
}
