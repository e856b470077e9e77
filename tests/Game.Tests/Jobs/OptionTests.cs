using Xunit;

// Job 39: options. Turning friendly duels off is stored and told to the server; a language change
// reloads the texts.
public class OptionTests
{
	[Fact]
	public void DuelToggleAndLanguage()
	{
		World.Boot();
		OptionManager options = OptionManager.Instance;
		options.isFriendBattle = false;
		Assert.Equal(1, World.Sent(Protocol.SettingFriendlyBattle).GetByte("1"));
		Assert.False(options.isFriendBattle);
		options.isFriendBattle = true;
		Assert.Equal(0, World.Sent(Protocol.SettingFriendlyBattle).GetByte("1"));
		Assert.True(options.isFriendBattle);

		options.LanguageOption = LanguageType.Korean;
		LocalizationData.Instance.ChangeLanguage(options.LanguageOption);
		Assert.Equal("알림", LocalizationData.Instance.GetInWord(1));
		options.LanguageOption = LanguageType.English;
		LocalizationData.Instance.ChangeLanguage(options.LanguageOption);
		Assert.Equal("Notice", LocalizationData.Instance.GetInWord(1));
	}
}
