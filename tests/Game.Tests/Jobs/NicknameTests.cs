using UnityEngine;
using Xunit;

// Job 3: the nickname a new account chooses on the Intro screen. Its confirm button checks the
// name against the shipped bad-word list, the allowed characters and the 2..10 length, then sends
// UserNameChange; the accepted reply stores the name and starts the opening cut scene.
public class NicknameTests
{
	// The opening cut scene's prefab: its images, line, mask and buttons, and one picture.
	static void CutScene()
	{
		GameObject window = World.Child(Screens.Prefab("IntroCutscene UI"), "CutSceneWindow");
		for (int i = 0; i < 6; i++)
			Screens.Add<UITexture>(window, "Tex" + i);
		Screens.Add<UILabel>(window, "Message");
		Screens.Add<UISprite>(window, "Panel/Mask");
		World.Child(window, "Skip");
		World.Child(window, "Back");
		IntroCutSceneWindow scene = window.AddComponent<IntroCutSceneWindow>();
		scene.texList = new[] { new Texture() };
		scene.realTexSize = new[] { new Vector2(720, 1280) };
		window.transform.parent.gameObject.AddComponent<IntroCutSceneUIManager>();
	}

	[Fact]
	public void AcceptedNameIsStoredAndTheCutSceneStarts()
	{
		World.Boot();
		CutScene();
		IntroWindow intro = LoginTests.IntroScreen();
		intro.transform.Find("NicknameWindow/Inner/Input_Name").GetComponent<UIInput>().value = "Newcomer";
		intro.NicknameConfirmButtonClick();
		Assert.Equal("Newcomer", World.Sent(Protocol.UserNameChange).GetUtfString("26"));
		Assert.Null(World.Reply(Protocol.UserNameChange, World.Ok()));

		Assert.Equal("Newcomer", GameDataManager.Instance.userInfo.NicName);
		Assert.True(IntroCutSceneUIManager.Instance.cutSceneWindow.gameObject.activeSelf);
		IntroCutSceneUIManager.Instance.DestroyUI();
		IntroUIManager.Instance.DestoryUI();
		GameDataManager.Instance.userInfo.NicName = SampleAccount.Name;
	}

	// Two names rejected in a row: the later message stays shown for its second.
	[Fact]
	public void LaterRejectionStaysShownItsSecond()
	{
		World.Boot();
		UILabel message = Screens.Message();
		IntroWindow intro = LoginTests.IntroScreen();
		UIInput input = intro.transform.Find("NicknameWindow/Inner/Input_Name").GetComponent<UIInput>();
		input.value = "fool";
		intro.NicknameConfirmButtonClick();
		World.Frames(() => false, 0.6f);
		input.value = "T";
		intro.NicknameConfirmButtonClick();
		World.Frames(() => false, 0.6f);
		Assert.True(message.transform.parent.gameObject.activeSelf);
		Assert.Equal(LocalizationData.Instance.GetInWord((int)GameDataEnum.Word.WORD_CHARACTER_NICKNAME_LIMIT), message.text);
		IntroUIManager.Instance.DestoryUI();
	}

	// A rejected name is told by the first check it fails, and nothing is sent.
	[Fact]
	public void RejectedNamesAreToldAndNotSent()
	{
		World.Boot();
		UILabel message = Screens.Message();
		IntroWindow intro = LoginTests.IntroScreen();
		UIInput input = intro.transform.Find("NicknameWindow/Inner/Input_Name").GetComponent<UIInput>();
		foreach ((string name, GameDataEnum.Word told) in new[] { ("fool", GameDataEnum.Word.WORD_USE_BAD_WORD), ("T$", GameDataEnum.Word.WORD_NOT_USE_SEPCIAL_WORD),
			("T", GameDataEnum.Word.WORD_CHARACTER_NICKNAME_LIMIT), ("Tester12345", GameDataEnum.Word.WORD_CHARACTER_NICKNAME_LIMIT) })
		{
			input.value = name;
			intro.NicknameConfirmButtonClick();
			Assert.Equal(LocalizationData.Instance.GetInWord((int)told), message.text);
		}
		Assert.DoesNotContain(Protocol.UserNameChange, World.Net.SentCommendList);
		IntroUIManager.Instance.DestoryUI();
	}
}
