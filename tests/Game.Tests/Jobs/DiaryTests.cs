using UnityEngine;
using Xunit;

// Job 38: the diary and the cut scenes, from the shipped data. The diary window opens on the first
// chapter, open once its ten stages are cleared, and turns its pages; a chapter not yet reached is
// locked. A stage's story events run a move, then a talk, then the battle.
public class DiaryTests
{
	[Fact]
	public void ClearedChapterTurnsItsPages()
	{
		World.Boot();
		if (!DiaryUIManager.IsInstance)
		{
			GameObject prefab = World.Child(Screens.Prefab("Diary UI"), "DiaryWindow");
			for (int i = 0; i < 7; i++)
				Screens.Add<UILabel>(prefab, "Window/TabGrid/" + i + "/On/Label", "Window/TabGrid/" + i + "/Off/Label");
			Screens.Add<UILabel>(prefab, "Window/Content", "Window/Title", "Window/Lock/Label", "Window/Button/Left/Label", "Window/Button/Right/Label");
			Screens.Add<UITexture>(prefab, "Window/ImageContent/Back/Texture");
			Screens.Words(prefab);
			prefab.AddComponent<DiaryWindow>();
			prefab.transform.parent.gameObject.AddComponent<DiaryUIManager>();
		}
		UserInfo user = GameDataManager.Instance.userInfo;
		int reached = user.CurrentMaxStage;
		user.CurrentMaxStage = 10;
		DiaryWindow diary = DiaryUIManager.Instance.diaryWindow;
		Transform window = diary.transform.Find("Window");
		UILabel page = window.Find("Content").GetComponent<UILabel>();
		diary.ShowWindow();
		Assert.Equal("First entry", page.text);
		Assert.False(window.Find("Button/Left").gameObject.activeSelf);

		diary.RightButtonClick();
		Assert.Equal("I left the village and went into the forest.", page.text);
		Assert.True(window.Find("Button/Left").gameObject.activeSelf);
		diary.RightButtonClick();
		Assert.False(window.Find("Button/Right").gameObject.activeSelf);
		diary.LeftButtonClick();
		Assert.Equal("I left the village and went into the forest.", page.text);

		diary.TabButtonClick("1");
		Assert.True(window.Find("Lock").gameObject.activeSelf);
		Assert.False(window.Find("Content").gameObject.activeSelf);
		diary.TabButtonClick("0");
		user.CurrentMaxStage = reached;
	}

	[Fact]
	public void StageEventsRunMoveThenTalkThenBattle()
	{
		World.Boot();
		StageEvent move = StageEventData.Instance.GetStageEvent(1);
		StageEvent talk = StageEventData.Instance.GetStageEvent(move.nextId);
		Assert.Equal(StageEventType.Talk, talk.eventType);
		Assert.Equal("Aster", talk.talkName);
		Assert.Equal(StageEventType.Battle, StageEventData.Instance.GetStageEvent(talk.nextId).eventType);
	}
}
