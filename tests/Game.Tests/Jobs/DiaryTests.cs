using Xunit;

// Job 38: the diary and the cut scenes, from the shipped data: the first chapter's page text and
// the story events of a stage (a move, then a talk, then the battle).
public class DiaryTests
{
	[Fact]
	public void DiaryPageAndStageEventsLoad()
	{
		World.Boot();
		Assert.Equal(1, LocalizationData.Instance.diaryFinalPage[0]);
		Assert.Equal("First entry", LocalizationData.Instance.GetDiaryWord(1, 1));

		StageEvent move = StageEventData.Instance.GetStageEvent(1);
		StageEvent talk = StageEventData.Instance.GetStageEvent(move.nextId);
		Assert.Equal(StageEventType.Talk, talk.eventType);
		Assert.Equal("Aster", talk.talkName);
		Assert.Equal(StageEventType.Battle, StageEventData.Instance.GetStageEvent(talk.nextId).eventType);
	}
}
