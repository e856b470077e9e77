using System.Reflection;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 30: the main quest chain from the shipped table. A cleared quest's reward (gold) is claimed,
// shown in the reward window, and the chain moves to the next quest.
public class QuestTests
{
	// The reward window stands where the popup prefab would hold it. The town screen's quest line is
	// a prefab too and is not built, so what its refresh throws after the move is not looked at.
	[Fact]
	public void ClaimedQuestPaysAndTheChainMovesOn()
	{
		World.Boot();
		RewardNotificationScrollWindow window = RewardWindow();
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
		World.Reply(Protocol.GetQuestClearReward, reply);

		Assert.Equal(1300, GameDataManager.Instance.userInfo.Shekel);
		Assert.True(window.gameObject.activeSelf);
		Assert.Equal(75002, quests.curQuest.index);
		Assert.True(quests.IsClearedQuest(75001));
		GameManager.Instance.BackUI();
		BaseUIManager<PopupUIManager>.Instance.DestroyForNextScene();
	}

	static RewardNotificationScrollWindow RewardWindow()
	{
		GameObject root = new GameObject("RewardNotificationScrollWindow");
		root.SetActive(false);
		root.AddComponent<LocalizeHelper>().varLocalIndex = new int[0];
		World.Child(root, "Reward").AddComponent<UIGrid>();
		World.Child(root, "Head").AddComponent<UILabel>();
		World.Child(root, "Effect").AddComponent<ParticleSystemHelper>();
		World.Child(root, "RewardEffect");
		for (int i = 0; i < 12; i++)
		{
			GameObject slot = World.Child(root, "Reward/" + i);
			slot.AddComponent<UITexture>();
			World.Child(slot, "Back").AddComponent<UISprite>();
			World.Child(slot, "Piece").AddComponent<UISprite>();
			World.Child(slot, "Count").AddComponent<UILabel>();
			World.Child(slot, "GradeGrid").AddComponent<UIGrid>();
			for (int s = 0; s < 6; s++)
				World.Child(slot, "GradeGrid/" + s).AddComponent<UISprite>();
			slot.AddComponent<UI.Helper.RewardIconHelper>();
		}
		RewardNotificationScrollWindow window = root.AddComponent<RewardNotificationScrollWindow>();
		window.Scroll = World.Child(root, "List/Scroll").AddComponent<CUIListView>();
		PopupUIManager popups = new GameObject("Popup UI").AddComponent<PopupUIManager>();
		popups.rewardNotificationScrollWindow = window;
		typeof(BaseUIManager<PopupUIManager>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, popups);
		return window;
	}
}
