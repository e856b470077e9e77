using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 5: the player's titles (the owned ones come from the server, their effects from the shipped
// table) and the account level pushed on a level-up, which the level reward list then marks clear
// beside each level's shipped reward.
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
		title.PutInt("1", 72002);
		titles.AddSFSObject(title);
		reply.PutSFSArray("1", titles);
		Assert.Null(World.Reply(Protocol.GetTitleList, reply));
		ReputationDataHelper.Instance.LoadData(() => calls++);

		Assert.Equal(2, calls);
		Assert.Contains(72002, ReputationDataHelper.Instance.haveReputationList);
		Assert.Equal("Adept", ReputationDataHelper.Instance.GetReputation(72002).Name);

		SFSObject levelUp = new SFSObject();
		levelUp.PutInt("1", 11);
		Assert.Null(World.Reply(Protocol.UserLevelUp, levelUp));
		Assert.Equal(11, GameDataManager.Instance.userInfo.Level);

		GameObject popup = new GameObject("LevelupRewardPopup");
		GameObject row = World.Child(popup, "Row");
		Screens.Add<UILabel>(row, "Level/Level", "Name");
		Screens.Add<UISprite>(row, "Clear");
		for (int i = 0; i < 3; i++)
			Screens.RewardIcon(row, "RewardGrid/" + i);
		Screens.Words(row);
		row.AddComponent<LevelupRewardHelper>();
		Screens.Words(popup);
		UI.UserInfo.LevelupRewardPopup rewards = popup.AddComponent<UI.UserInfo.LevelupRewardPopup>();
		rewards.levelListView = World.Child(popup, "List").AddComponent<CUIListView>();
		rewards.levelListView.m_Item = row;
		rewards.Init();
		rewards.ShowWindow();
		Transform list = rewards.levelListView.transform;
		Assert.Equal(SystemLevelUpData.Instance.GetAllSystemLevelUp().Count, list.childCount);
		Assert.True(list.GetChild(0).Find("Clear").GetComponent<UISprite>().enabled);
		Assert.Equal("50", list.GetChild(0).Find("RewardGrid/0/Count").GetComponent<UILabel>().text);
	}
}
