using Sfs2X.Entities.Data;
using Xunit;

// Job 5: the player's titles (the owned ones come from the server, their effects from the shipped
// table) and the account level pushed on a level-up.
public class ProfileTests
{
	[Fact]
	public void TitlesLoadOnceAndLevelUpIsApplied()
	{
		World.Boot();
		int calls = 0;
		ReputationDataHelper.Instance.LoadData(() => calls++);
		World.Sent(Protocol.GetTitleList);
		SFSObject reply = World.Ok();
		SFSArray titles = new SFSArray();
		SFSObject title = new SFSObject();
		title.PutInt("1", 2);
		titles.AddSFSObject(title);
		reply.PutSFSArray("1", titles);
		Assert.Null(World.Reply(Protocol.GetTitleList, reply));
		ReputationDataHelper.Instance.LoadData(() => calls++);

		Assert.Equal(2, calls);
		Assert.Contains(2, ReputationDataHelper.Instance.haveReputationList);
		Assert.NotNull(ReputationDataHelper.Instance.GetReputation(2));

		SFSObject levelUp = new SFSObject();
		levelUp.PutInt("1", 11);
		Assert.Null(World.Reply(Protocol.UserLevelUp, levelUp));
		Assert.Equal(11, GameDataManager.Instance.userInfo.Level);
	}
}
