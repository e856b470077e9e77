using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 39: options. Turning friendly duels off is stored and told to the server; a language change
// reloads the texts; the top menu's option button opens the account tab with the leader hero's
// icon.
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

	// In Japanese a message popup's title is the table's Japanese title, not its message text.
	[Fact]
	public void JapanesePopupShowsItsTitle()
	{
		World.Boot();
		GameObject popup = Screens.Refusal();
		LocalizationData.Instance.ChangeLanguage(LanguageType.Japan);
		try
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83013);
			Assert.Equal("Change Leader", popup.transform.Find("Title").GetComponent<UILabel>().text);
		}
		finally
		{
			LocalizationData.Instance.ChangeLanguage(LanguageType.English);
			popup.SetActive(false);
		}
	}

	// The leader is a grade-5 hero transcended twice: its icon has the grade-5 back and five stars of
	// the second transcend.
	[Fact]
	public void AccountTabShowsTheLeaderHero()
	{
		World.Boot();
		Screens.Town();
		SFSObject hero = World.Hero(3901, World.HeroId(0));
		hero.PutByte("4", 5);
		hero.PutByte("6", 2);
		World.Give("2", hero);
		SFSObject leader = new SFSObject();
		leader.PutInt("1", 3901);
		Assert.Null(World.Reply(Protocol.SetLeaderHero, leader));
		if (TownUIManager.Instance.optionWindow == null)
		{
			GameObject window = World.Child(TownUIManager.Instance.gameObject, "OptionWindow");
			for (int i = 0; i < 3; i++)
				Screens.Tab(window, i, false);
			GameObject account = World.Child(window, "Main/Account");
			Screens.RewardIcon(account, "UserInfo/Icon");
			Screens.Add<UILabel>(account, "UserInfo/Id", "UserInfo/NicName", "UserInfo/Level", "Label");
			Screens.Add<UISlider>(account, "UserInfo/Exp");
			Screens.Add<UIInput>(account, "Coupon/Input");
			foreach (string path in new[] { "Line/AppleLoginLink", "Line/GoogleLoginLink", "Buttons/googleAchievement" })
				World.Child(account, path);
			for (int i = 0; i < 8; i++)
				World.Child(window, "Main/Option/Grid/" + i);
			for (int i = 0; i < 6; i++)
				Screens.Add<UISprite>(window, "Main/Language/Grid/" + i + "/On/Sprite");
			Screens.Words(window);
			TownUIManager.Instance.optionWindow = window.AddComponent<OptionWindow>();
			TownUIManager.Instance.optionWindow.Init();
		}

		TownUIManager.Instance.topMenuWindow.OptionButtonClick();
		Transform icon = TownUIManager.Instance.optionWindow.transform.Find("Main/Account/UserInfo/Icon");
		Assert.True(icon.parent.parent.gameObject.activeSelf);
		Assert.Equal("ui_itemslot_base_grade_005", icon.Find("Back").GetComponent<UISprite>().spriteName);
		Assert.Equal("ui_star_grade_003", icon.Find("GradeGrid/4").GetComponent<UISprite>().spriteName);
		Assert.True(icon.Find("GradeGrid/4").gameObject.activeSelf);
		Assert.False(icon.Find("GradeGrid/5").gameObject.activeSelf);
		TownUIManager.Instance.optionWindow.CloseButtonClick();
	}
}
