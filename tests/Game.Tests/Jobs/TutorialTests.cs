using UnityEngine;
using Xunit;

// Job 40: the UI tutorial from the shipped script, on the tutorial screen. The first part shows a
// tooltip, waits for a click in its area, reports it to the server (TutorialProgress) and moves on
// to the next part, whose end closes the screen and is reported too. An account past the tutorial
// (the sample one) gets none. A screen opened for the first time starts its own part; stage 1's
// in-game part stops time for the move it asks for and gives it back.
public class TutorialTests
{
	// The tutorial screen's prefab: mask, tooltip, click area with its hints and anchors, mini
	// tooltip and indicators; and the UI root's camera.
	static void Screen()
	{
		if (AssetBundleManager.Instance.BundleObjList.ContainsKey("tutorial ui"))
			return;
		GameObject window = World.Child(Screens.Prefab("Tutorial UI"), "TutorialWindow");
		Screens.Add<UISprite>(window, "Mask", "Area/Select");
		Screens.Add<UILabel>(window, "Bottom/Tooltip/Label", "Bottom/MiniTooltip/Label");
		World.Child(window, "Bottom/Tooltip/Label").AddComponent<TypewriterEffect>();
		foreach (string path in new[] { "UnclickMask", "Bottom/Tooltip/Icon0", "Bottom/Tooltip/Icon1", "Indicate/0", "Indicate/1" })
			World.Child(window, path);
		Screens.Add<UIViewport>(window, "Area/Camera");
		Screens.Add<UIWidget>(window, "Area/Hand");
		foreach (string corner in new[] { "TopLeft", "TopRight", "BottomLeft", "BottomRight" })
			Screens.Add<UILabel>(window, "Area/Hand/Hint/" + corner + "/Label");
		foreach (string anchor in new[] { "AreaAnchor", "ClickAnchor" })
			foreach (string side in new[] { "Center", "Top", "Bottom" })
				foreach (string corner in new[] { "TopLeft", "BottomRight" })
					World.Child(window, "Area/" + anchor + "/" + side + "/" + corner);
		Screens.Add<MiniTooltipSlot>(window, "Bottom/MiniTooltip");
		Screens.Words(window);
		window.AddComponent<TutorialWindow>();
		window.transform.parent.gameObject.AddComponent<TutorialUIManager>();
		if (UIBase.UIROOT.transform.Find("Camera") == null)
			World.Child(UIBase.UIROOT, "Camera").AddComponent<Camera>();
	}

	[Fact]
	public void FirstPartIsPlayedAndReported()
	{
		World.Boot();
		Screen();
		// The HUD, which places the click area on the screen.
		GameObject hud = new GameObject("HUD");
		hud.AddComponent<HUDManager>();
		UITutorialPart past = Globals.curTutorialPart;
		GameManager.Instance.StartUITutorial();
		Assert.False(TutorialUIManager.IsInstance);

		Globals.curTutorialPart = UITutorialPart.Tutorial_Complete_1;
		GameManager.Instance.StartUITutorial();
		TutorialWindow window = TutorialUIManager.Instance.tutorialWindow;
		Transform tooltip = window.transform.Find("Bottom/Tooltip");
		Assert.True(tooltip.gameObject.activeSelf);
		Assert.Equal(LocalizationData.Instance.GetString(80100), tooltip.Find("Label").GetComponent<UILabel>().text);
		World.Frames(() => false, 0.6f);
		window.ToolTipButtonClick();
		World.Frames(() => Globals.isUITutorialClick);
		Assert.True(window.transform.Find("Area").gameObject.activeSelf);
		// The tap inside the click area, which NGUI's touch handling reports.
		Globals.isUITutorialClick = false;
		Assert.Equal(1, World.Sent(Protocol.TutorialProgress).GetByte("1"));

		Assert.Equal(UITutorialPart.Hero_Summon_1, Globals.curTutorialPart);
		Assert.True(tooltip.gameObject.activeSelf);
		World.Frames(() => false, 0.6f);
		window.ToolTipButtonClick();
		Assert.Equal(2, World.Sent(Protocol.TutorialProgress).GetByte("1"));
		Assert.False(Globals.isUITutorial);
		Assert.False(TutorialUIManager.IsInstance);
		Globals.curTutorialPart = past;
		Object.Destroy(hud);
	}

	// A team buff row: its class and element marks, name and stat.
	static GameObject BuffRow(GameObject parent, string path)
	{
		GameObject row = World.Child(parent, path);
		for (int i = 0; i < 3; i++)
			Screens.Add<UISprite>(row, "Class/Icon " + i, "Atrribute/Icon " + i);
		Screens.Add<UILabel>(row, "Title", "Info");
		row.AddComponent<TeamBuffHelper>();
		return row;
	}

	[Fact]
	public void ScreenStartsItsPart()
	{
		World.Boot();
		Screen();
		if (!AssetBundleManager.Instance.BundleObjList.ContainsKey("teambuff ui"))
		{
			GameObject buffs = World.Child(Screens.Prefab("TeamBuff UI"), "TeamBuffWindow");
			Screens.Add<UILabel>(buffs, "Title");
			BuffRow(buffs, "TeamBuffSlot");
			Screens.Words(buffs);
			TeamBuffWindow prefab = buffs.AddComponent<TeamBuffWindow>();
			prefab.ItemList = World.Child(buffs, "List").AddComponent<CUIListView>();
			prefab.ItemList.m_Item = BuffRow(buffs, "List/Row");
			buffs.transform.parent.gameObject.AddComponent<TeamBuffUIManager>();
		}
		UITutorialPart past = Globals.curTutorialPart;
		PlayerPrefs.DeleteKey("TUTORIAL_ELEMENTBUFF");

		// The element tab, opened for the first time.
		TeamBuffUIManager.Instance.teamBuffWindow.ShowWindow(2);
		TutorialWindow window = TutorialUIManager.Instance.tutorialWindow;
		Transform tooltip = window.transform.Find("Bottom/Tooltip");
		Assert.True(tooltip.gameObject.activeSelf);
		Assert.Equal(LocalizationData.Instance.GetString(80134), tooltip.Find("Label").GetComponent<UILabel>().text);
		Assert.NotEmpty(tooltip.Find("Label").GetComponent<UILabel>().text);
		World.Frames(() => false, 0.6f);
		window.ToolTipButtonClick();
		World.Frames(() => !Globals.isUITutorial);
		Assert.False(TutorialUIManager.IsInstance);
		TeamBuffUIManager.Instance.DestroyUI();
		Globals.curTutorialPart = past;
	}

	[Fact]
	public void StageOnePauseIsReleased()
	{
		World.Boot();
		Screen();
		GameObject scene = new GameObject("Stage");
		scene.AddComponent<HUDManager>();
		scene.AddComponent<MonsterGenerator>();
		IngameTutorialManager tutorial = scene.AddComponent<IngameTutorialManager>();
		// The stage scene's manager, not woken: its set-up loads the stage's own assets.
		GameObject stage = new GameObject("SceneManager");
		stage.SetActive(false);
		SceneManager.Instance = stage.AddComponent<SceneManager>();

		tutorial.Play(IngameTutorialPart.Stage1);
		Assert.Equal(0f, Time.timeScale);
		// The tap on the move target, which the touch handling reports.
		Globals.tutorialSelectMoveEvent = false;
		World.Frames(() => !Globals.isIngameTutorial);
		Assert.False(Globals.isPause);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(StageState.Battle, SceneManager.Instance.stageState);
		SceneManager.Instance = null;
		TutorialUIManager.Instance.DestroyUI();
		Object.Destroy(stage);
		Object.Destroy(scene);
	}
}
