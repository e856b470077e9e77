using Sfs2X.Entities.Data;
using Xunit;

// Job 30: the main quest chain from the shipped table. A cleared quest's reward (gold) is claimed,
// shown in the reward window, and the chain moves to the next quest.
public class QuestTests
{
	[Fact]
	public void ClaimedQuestPaysAndTheChainMovesOn()
	{
		World.Boot();
		// In town, whose quest line the chain's move refreshes.
		Screens.Town();
		TownUIManager.Instance.townWindow.gameObject.SetActive(true);
		RewardNotificationScrollWindow window = Screens.RewardPopup();
		QuestDataHelper quests = QuestDataHelper.Instance;
		quests.InitQuest(75001, 1);
		Assert.True(quests.curQuest.IsClear);

		quests.ApplyReward();
		Assert.Equal(75001, World.Sent(Protocol.GetQuestClearReward).GetInt("1"));
		SFSObject goods = new SFSObject();
		goods.PutInt("1", 1300);
		SFSObject update = new SFSObject();
		update.PutSFSArray("1", World.List(World.Reward(RewardDataType.Segel, 0, 300)));
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		Assert.Null(World.Reply(Protocol.GetQuestClearReward, reply));

		Assert.Equal(1300, GameDataManager.Instance.userInfo.Shekel);
		Assert.True(window.gameObject.activeSelf);
		Assert.Equal(75002, quests.curQuest.index);
		Assert.True(quests.IsClearedQuest(75001));
		GameManager.Instance.BackUI();
		TownUIManager.Instance.townWindow.gameObject.SetActive(false);
	}
}
