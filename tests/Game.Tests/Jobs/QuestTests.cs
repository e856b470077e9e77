using Sfs2X.Entities.Data;
using Xunit;

// Job 30: the main quest chain from the shipped table. A cleared quest's reward is claimed and the
// chain moves to the next quest.
public class QuestTests
{
	[Fact]
	public void ClaimedQuestPaysAndTheChainMovesOn()
	{
		World.Boot();
		QuestDataHelper quests = QuestDataHelper.Instance;
		quests.InitQuest(75001, 1);
		Assert.True(quests.curQuest.IsClear);

		quests.ApplyReward();
		Assert.Equal(75001, World.Sent(Protocol.GetQuestClearReward).GetInt("1"));
		SFSObject goods = new SFSObject();
		goods.PutInt("1", 1300);
		SFSObject update = new SFSObject();
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		World.Reply(Protocol.GetQuestClearReward, reply);

		Assert.Equal(1300, GameDataManager.Instance.userInfo.Shekel);
		Assert.Equal(75002, quests.curQuest.index);
		Assert.True(quests.IsClearedQuest(75001));
	}
}
