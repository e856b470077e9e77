using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 32: fishing. A normal cast on the fishing screen fills its gauge over the shipped fishing
// delay, then reports the catch to the server. (The server's answer ends the town hero's fishing
// animation, whose rod is an engine asset this build doesn't hold, so it isn't delivered here.)
public class FishingTests
{
	[Fact]
	public void CastFillsTheGaugeThenReportsTheCatch()
	{
		World.Boot();
		World.Give("5", World.Item(ItemDataHelper.Instance.GetItemData(eItemType.Bait, 0).ID, 2));

		GameObject root = new GameObject("FishingWindow");
		root.SetActive(false);
		foreach (string path in new[] { "Bottom/StartButton", "Bottom/StopButton", "Effect", "Bottom/Gauge/AdArea", "TopAnchor/NormalFishingButton/On",
			"TopAnchor/AdvencedFishingButton/On" })
			World.Child(root, path);
		Screens.Add<UILabel>(root, "TopAnchor/Lure/Label", "Bottom/Gauge/Pivot/Anim/AdResult");
		Screens.Add<Animation>(root, "Bottom/Anim", "Bottom/Gauge/Pivot/Anim");
		Screens.Add<UISprite>(root, "TopAnchor/InvenBtn/New");
		Screens.Gauge(root, "Bottom/Gauge/Bar");
		UISliderExtention gauge = root.transform.Find("Bottom/Gauge/Bar").GetComponent<UISliderExtention>();
		GameObject inven = World.Child(root, "Inven");
		Screens.Words(inven);
		inven.AddComponent<FishingInvenSlot>().invenListView = World.Child(inven, "List").AddComponent<CUIListView>();
		FishingWindow window = root.AddComponent<FishingWindow>();
		root.SetActive(true);
		window.Init();

		window.StartFishingButton();
		World.Frames(() => false, 1f);
		Assert.InRange(gauge.value, 0.05f, 0.5f);
		Assert.DoesNotContain(Protocol.FishinResult, World.Net.SentCommendList);
		Assert.Equal((byte)FishingWindow.FishingResultType.Normal, World.Sent(Protocol.FishinResult).GetByte("1"));
		Assert.Equal(1f, gauge.value);
	}
}
