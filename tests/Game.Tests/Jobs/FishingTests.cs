using Sfs2X.Entities.Data;
using Xunit;

// Job 32: fishing. A catch is reported with its grade; the server's answer adds the fish to the
// items and, for normal fishing, to the chat's system lines.
public class FishingTests
{
	[Fact]
	public void CatchIsPaidAndAnnounced()
	{
		World.Boot();
		OptionManager.Instance.OnSystemMessage = true;
		SFSObject result = SFSObject.NewInstance();
		result.PutByte("1", (byte)FishingWindow.FishingResultType.Good);
		Protocol.FishinResult.Send(result, (ok, sfs, code, rc) =>
		{
			GameUpdateData caught = new GameUpdateData(sfs.GetSFSObject("1"), false);
			caught.Renew();
			caught.AddRewardChatting();
		});
		World.Sent(Protocol.FishinResult);
		SFSObject count = new SFSObject();
		count.PutInt("1", 50001);
		count.PutInt("2", 3);
		SFSObject update = new SFSObject();
		update.PutSFSArray("1", World.List(World.Reward(RewardDataType.Item, 50001, 1)));
		update.PutSFSArray("5", World.List(count));
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		World.Reply(Protocol.FishinResult, reply);

		Assert.Equal(3, ItemDataHelper.Instance.GetItem(50001));
		ChatInfo line = ChattingManager.Instance.townChatList[0];
		Assert.Equal(SystemChatType.Item, line.systemChatType);
		Assert.Equal(50001, line.index);
	}
}
