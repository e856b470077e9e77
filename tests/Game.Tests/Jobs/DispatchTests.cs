using Sfs2X.Entities.Data;
using Xunit;

// Job 33: dispatch. The progress of the seven chapter slots: one team back, one still out, one slot
// idle; a finished dispatch lights the badge, and so does an idle slot the player's progress
// has opened (chapter n at stage n * 10).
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

	[Fact]
	public void SlotsFollowTheirReturnTimes()
	{
		World.Boot();
		GameDataManager data = GameDataManager.Instance;
		data.InitDispatchData();
		World.Sent(Protocol.GetAdventureProgressInfo);
		System.DateTime now = GameKeyManager.Instance.CurTime;
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(Slot(1, now.AddMinutes(-1).ConvertToUnixTimestamp()), Slot(2, now.AddHours(2).ConvertToUnixTimestamp()), Slot(3, 0)));
		World.Reply(Protocol.GetAdventureProgressInfo, reply);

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
