using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 10: summon: the summon-stone packages from the shipped gasha table, a pair to a banner of the
// summon screen; a banner's single draw for rubies is refused while the player has too few, and
// the reply's hero is owned, the rubies spent and the hero revealed. The weekly hero of the summon gate is asked once and kept until its week ends. The
// summon gate window shows the three grades of summon stone held; a stone added by holding its
// button is injected into the gauge.
public class SummonTests
{
	// The summon screen, its banner list and the results popup it makes as it opens.
	static SummonBanner OpenSummon()
	{
		World.Boot();
		Screens.Town();
		// Built only on the first call. Later calls reuse the registered summon screen and popup.
		if (!AssetBundleManager.Instance.BundleObjList.ContainsKey("summon ui"))
		{
			GameObject window = World.Child(Screens.Prefab("Summon UI"), "Window");
			Screens.Add<UITexture>(window, "SummonGateTab/Gage");
			Screens.Add<UILabel>(window, "SummonGateTab/Gage/Label");
			World.Child(window, "SummonGateTab/Gage/sptComplete");
			for (int i = 0; i < 5; i++)
				World.Child(window, "SummonGateTab/Gage/Grade/" + i + "/sptStar/Effect");
			for (int i = 0; i < 4; i++)
				World.Child(window, "SummonGateTab/Gage/Grade/" + i + "/sptComplete");
			Screens.Words(window);
			SummonWindow screen = window.AddComponent<SummonWindow>();
			GameObject banner = World.Child(window, "Banner");
			// The banner is the list view's item template and stays hidden. The opened screen's
			// first list child is the banner that gets returned.
			banner.SetActive(false);
			banner.AddComponent<UITexture>();
			Screens.Add<UILabel>(banner, "lblDesc", "RubySummon/lblTitle", "RubySummon/lblSubTitle");
			foreach (string button in new[] { "RubySummon/sptButton1/", "RubySummon/sptButton2/" })
			{
				Screens.Add<UILabel>(banner, button + "lblDesc", button + "lblCount");
				Screens.Add<UISprite>(banner, button + "sptGoods");
				World.Child(banner, button + "Sale");
			}
			World.Child(banner, "NormalSummon");
			World.Child(banner, "Event");
			banner.AddComponent<SummonBanner>();
			screen.listView = World.Child(window, "List").AddComponent<CUIListView>();
			screen.listView.m_Item = banner;
			window.transform.parent.gameObject.AddComponent<SummonUIManager>();

			GameObject popup = Screens.Prefab("SummonPopup UI");
			foreach (string path in new[] { "Window/OneSummon/0", "Window/TenSummon/Effect", "Window/EquipEffect", "Window/Buttons/Button_Confirm", "Window/Buttons/Button_AllOpen" })
				World.Child(popup, path);
			// Both summon layouts start hidden, so the reveal opens only the one a draw needs.
			World.Child(popup, "Window/OneSummon").SetActive(false);
			World.Child(popup, "Window/TenSummon").SetActive(false);
			World.Child(popup, "Window/OneSummon/0").AddComponent<SummonHeroSlot>();
			for (int i = 0; i < 10; i++)
				World.Child(popup, "Window/TenSummon/" + i).AddComponent<SummonHeroSlot>();
			Screens.Add<ParticleSortLayerChanger>(popup, "Window/TenSummon/Effect", "Window/EquipEffect");
			Screens.Words(popup);
			popup.AddComponent<SummonPopupUIManager>();
		}
		TownUIManager.Instance.townWindow.SummonButtonClick();
		return SummonUIManager.Instance.Window.listView.transform.GetChild(0).GetComponent<SummonBanner>();
	}

	[Fact]
	public void BannerDrawsAHeroForRubies()
	{
		SummonBanner banner = OpenSummon();
		SelectWindow select = Screens.ShopOffer();
		ObtainWindow reveal = Screens.Obtain();
		// 299 rubies is one short of the 300 a single draw costs, so the draw asks through popup
		// word 83056 instead.
		GameDataManager.Instance.userInfo.Ruby = 299;
		banner.SummonType1();
		Assert.Equal(LocalizationData.Instance.GetPopupWord(83056).info, select.transform.Find("Info").GetComponent<UILabel>().text);
		select.NoButtonClick();
		Assert.DoesNotContain(Protocol.Gasha, World.Net.SentCommendList);

		// Exactly 300 rubies is enough.
		GameDataManager.Instance.userInfo.Ruby = 300;
		banner.SummonType1();
		select.YesButtonClick();
		Assert.Equal(1, World.Sent(Protocol.Gasha).GetInt("1"));
		int heroId = World.HeroId(0);
		SFSObject goods = new SFSObject();
		// The reply sets rubies to 0, that is 300 less the 300 spent.
		goods.PutInt("2", 0);
		SFSObject update = new SFSObject();
		update.PutSFSArray("2", World.List(World.Hero(7001, heroId)));
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		Assert.Null(World.Reply(Protocol.Gasha, reply));

		Assert.Equal(heroId, (int)HeroDataHelper.Instance.GetHero(7001).ID);
		Assert.Equal(0, (int)GameDataManager.Instance.userInfo.Ruby);
		Assert.True(reveal.gameObject.activeSelf);
		Assert.Equal(ObtainPopupType.Summon, reveal.type);
		// The player taps through the reveal: a tap speeds its effect up, a tap after it closes it.
		reveal.MaskButtonClick();
		// The second tap counts only once the first tap's speed-up has let the pause go.
		World.Frames(() => !GameManager.Instance.pauseBack);
		reveal.MaskButtonClick();
		Assert.False(reveal.gameObject.activeSelf);
	}

	// A card of a two-card summon tapped again while it opens counts as opened once, so the
	// confirm button waits for the other card.
	[Fact]
	public void CardTappedTwiceCountsOnce()
	{
		OpenSummon();
		GameObject confirm = SummonPopupUIManager.Instance.transform.Find("Window/Buttons/Button_Confirm").gameObject;
		GameObject table = World.Child(UIBase.UIROOT, "TwoCards");
		SummonHeroSlot[] cards = new SummonHeroSlot[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject card = World.Child(table, i.ToString());
			card.AddComponent<TweenPosition>();
			card.AddComponent<TweenRotation>();
			Screens.Add<TweenEffector>(card, "Effect");
			card.AddComponent<SummonEffector>();
			World.Child(card, "BBAM");
			Screens.Add<UITexture>(card, "Texture", "Item/Icon");
			Screens.Add<UILabel>(card, "Item/Name", "Item/Count");
			Screens.Add<SummonIconHero>(card, "Hero");
			Screens.Add<SummonIconEquip>(card, "Equip");
			Screens.Add<SummonIconItem>(card, "Item");
			cards[i] = card.AddComponent<SummonHeroSlot>();
		}
		for (int i = 0; i < 2; i++)
			cards[i].Invalidate(2, new RewardSimpleData(RewardDataType.Item, 49090, 1, 0));
		// Hidden first, so any early show of the confirm button would be caught.
		confirm.SetActive(false);
		cards[0].CardButton();
		cards[0].CardButton();
		// The condition never holds, so the full 2 seconds pass and the card's opening effect can
		// finish.
		World.Frames(() => false, 2f);
		Assert.True(cards[0].isOpen());
		Assert.False(confirm.activeSelf);
		// The namespace is written out because System.Object is also in scope.
		UnityEngine.Object.Destroy(table);
	}

	static SummonGateWindow Open()
	{
		World.Boot();
		Screens.Town();
		if (!SummonGateUIManager.IsInstance)
		{
			GameObject ui = Screens.Prefab("SummonGate UI");
			GameObject window = World.Child(ui, "Window");
			for (int i = 0; i < 3; i++)
				Screens.Add<UILabel>(window, "SummonTab/Right/Center/" + i + "/Count");
			Screens.Add<UITexture>(window, "SummonTab/Center/GageVirtual", "SummonTab/Center/GageReal");
			foreach (string path in new[] { "SummonTab/Right/Bottom/InjectionButton/Mask", "SummonTab/Center/SummonButton/Mask", "SummonTab/Center/SummonButton/Effect",
				"SummonTab/Center/GageReal/FullEffect" })
				World.Child(window, path);
			Screens.Add<UILabel>(window, "SummonTab/Center/GageLab");
			for (int i = 0; i < 5; i++)
			{
				Screens.Add<TweenAlpha>(window, "SummonTab/Center/Gage/" + i + "/line");
				World.Child(window, "SummonTab/Center/Gage/" + i + "/Star/Effect");
			}
			Screens.Words(window);
			window.AddComponent<SummonGateWindow>();
			ui.AddComponent<SummonGateUIManager>();
		}
		return SummonGateUIManager.Instance.Window;
	}

	[Fact]
	public void HeldStoneIsInjectedIntoTheGauge()
	{
		SummonGateWindow window = Open();
		// The grade 2 stone is the one the second count label, index 1, shows.
		int stone = ItemDataHelper.Instance.GetId(eItemType.SummonStone, 2);
		World.Give("5", World.Item(stone, 2));
		// Starts at 0, so the 50 checked below can only come from the reply.
		GameDataManager.Instance.summon_gate_01_gauge = 0;
		window.ShowWindow();
		UILabel held = window.transform.Find("SummonTab/Right/Center/1/Count").GetComponent<UILabel>();
		Assert.Equal("2", held.text);

		window.AddStoneButton("1");
		// A short hold adds one stone, so the label shows the held 2 followed by a red "(-1)" in
		// NGUI colour markup.
		World.Frames(() => false, 0.1f);
		window.ReleseButton();
		Assert.Equal("2[FF0000](-1)[-]", held.text);
		window.InjectionButton();
		SFSObject sent = World.Sent(Protocol.ChargeGashaGague).GetSFSArray("1").GetSFSObject(0) as SFSObject;
		Assert.Equal(stone, sent.GetInt("1"));
		Assert.Equal(1, sent.GetInt("2"));
		SFSObject update = new SFSObject();
		// The reply leaves one stone held, 2 less the 1 injected.
		update.PutSFSArray("5", World.List(World.Item(stone, 1)));
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		reply.PutInt("2", 50);
		Assert.Null(World.Reply(Protocol.ChargeGashaGague, reply));
		// The gauge reaches the reply's 50 over frames, so the wait allows up to 3 seconds.
		World.Frames(() => GameDataManager.Instance.summon_gate_01_gauge == 50, 3);
		Assert.Equal(50, GameDataManager.Instance.summon_gate_01_gauge);
		Assert.Equal("1", held.text);
	}

	[Fact]
	public void PackagesFromTableAndWeeklyHeroCached()
	{
		World.Boot();
		GashaSummonStone stone = GashaSummonStoneDataHelper.Instance.GetGashaSummonList()[0];
		Assert.Equal(RewardDataType.Ruby, stone.needReward.type);
		Assert.Equal(300, stone.needReward.count);

		int calls = 0;
		GameDataManager.Instance.GetWeekHeroData(() => calls++);
		World.Sent(Protocol.GetGashaSummonGateInfo);
		long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		SFSObject week = new SFSObject();
		week.PutInt("1", 10003);
		week.PutByte("2", 1);
		// The week started a day ago and ends in six days, so the weekly hero is current. A day is
		// 86,400,000 ms.
		week.PutLong("3", now - 86400000L);
		week.PutLong("4", now + 6 * 86400000L);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(week));
		Assert.Null(World.Reply(Protocol.GetGashaSummonGateInfo, reply));
		// Asked again within the week, the kept data answers without a new request, and the
		// callback runs a second time.
		GameDataManager.Instance.GetWeekHeroData(() => calls++);

		Assert.Equal(2, calls);
		Assert.Equal(10003, GameDataManager.Instance.weekHeroIds[0]);
		// The reply handler is removed once the one answer has come.
		Assert.False(World.Net.eventDic.ContainsKey(Protocol.GetGashaSummonGateInfo));
	}
}
