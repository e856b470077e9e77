using System.Collections.Generic;
using SealManager;
using Xunit;

// Job 40: the UI tutorial script, from the shipped table: the first part shows a tooltip, then
// waits for a click that is reported to the server, then moves on. An account past the tutorial
// (the sample one) gets none.
public class TutorialTests
{
	[Fact]
	public void FirstPartScriptAndItsReport()
	{
		World.Boot();
		List<UITutorialAction> part = TutorialData.Instance.GetUITutorialListFromPart(UITutorialPart.Tutorial_Complete_1);
		Assert.Equal(new[] { UITutorialActionType.SetActiveToolTip, UITutorialActionType.ClickArea, UITutorialActionType.NextTutorial }, part.ConvertAll(a => a.type).ToArray());
		Assert.Equal(80001, part[0].tooltipStrIdx);
		Assert.False(part[0].sendServer);
		Assert.True(part[1].sendServer);
		Assert.True(Globals.curTutorialPart > TutorialData.LastUITutorialPart);
		GameManager.Instance.StartUITutorial();
		Assert.False(Globals.isUITutorial);
	}
}
