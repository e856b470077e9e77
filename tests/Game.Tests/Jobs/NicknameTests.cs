using Xunit;

// Job 3: the nickname a new account chooses on the Intro screen: the shipped bad-word list, the
// allowed characters and the 2..10 length are checked before UserNameChange goes out (the Intro
// screen sends it).
public class NicknameTests
{
	[Fact]
	public void NameIsChecked()
	{
		World.Boot();
		Assert.True(BadwordData.Instance.IsBadWord("fool", false));
		Assert.False(BadwordData.Instance.IsBadWord("Tester", false));
		Assert.False("Te$ter".IsCanLanguage());
		Assert.True("Tester".IsCanLanguage());
		Assert.False("T".IsRangeString(2, 10));
	}
}
