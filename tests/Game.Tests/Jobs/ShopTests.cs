using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

// Job 12: shops: the seven-day ruby card on the ruby package screen (claimed once a day, the server
// pays and counts down, the tab then shows it claimed) and the first step of a store purchase, the
// payload the server signs for it, with the first purchase's shipped rewards the town's first-payment
// button shows; an honor pack bought with rubies from the shop's honor tab, as the top menu's honor
// button opens it (refused with the ruby shop offer while short); the sponsor tab's shipped rewards
// of each VIP level, masked where taken, up to the top level; the ruby tab's packs.
public class ShopTests
{
	// The ruby package screen as the town's ruby event button opens it: the seven-day card tab and
	// the ruby fund tab with its eight levels.
	static SevenCardTab Packages()
	{
		if (!AssetBundleManager.Instance.BundleObjList.ContainsKey("rubypackage ui"))
		{
			GameObject window = World.Child(Screens.Prefab("RubyPackage UI"), "Window");
			GameObject card = World.Child(window, "SevenCard");
			foreach (string path in new[] { "RewardButton", "RewardedButton", "ActivateButton" })
				World.Child(card, path);
			Screens.Add<UILabel>(card, "Title/Label", "Charge/Label", "Day/Label", "Hint/Label", "Reward/Title");
			Screens.RewardIcon(card, "Reward/0");
			Screens.RewardIcon(card, "Reward/1");
			Screens.Words(card);
			card.AddComponent<SevenCardTab>();
			GameObject fund = World.Child(window, "DiaFund");
			Screens.Add<UILabel>(fund, "lblTitle", "descBackground/Label", "Exp");
			World.Child(fund, "btnBuy/ButtonMask");
			for (int i = 0; i < 8; i++)
			{
				GameObject level = World.Child(fund, "Table/" + i);
				Screens.Add<UILabel>(level, "Signpost/Label", "Count");
				foreach (string path in new[] { "Button/Mask", "Fore", "Mask" })
					World.Child(level, path);
				Screens.Words(level);
				level.AddComponent<DiaFundSlot>();
			}
			Screens.Words(fund);
			fund.AddComponent<DiaFundTab>();
			Screens.Words(window);
			window.AddComponent<RubyPackageWindow>();
			window.transform.parent.gameObject.AddComponent<RubyPackageUIManager>();
		}
		TownUIManager.Instance.townWindow.RubyEventButtonClick();
		return RubyPackageUIManager.Instance.window.sevenCardTab;
	}

	[Fact]
	public void SevenDayCardOnceADayAndPurchasePayload()
	{
		World.Boot();
		Screens.Town();
		// The store prices, which the town scene asks for as it starts.
		NonCreateSingleton<IAPManager>.Instance.SetPriece();
		GameDataManager.Instance.InitSevenCard(3, false);
		SevenCardTab tab = Packages();
		GameObject claim = tab.transform.Find("RewardButton").gameObject;
		Assert.True(claim.activeSelf);

		tab.RewardButtonClick();
		World.Sent(Protocol.GetSevenDayReward);
		SFSObject goods = new SFSObject();
		goods.PutInt("2", 620);
		SFSObject update = new SFSObject();
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		reply.PutInt("2", 2);
		Assert.Null(World.Reply(Protocol.GetSevenDayReward, reply));
		tab.RewardButtonClick();

		Assert.True(GameDataManager.Instance.IsRewardedSevenCard);
		Assert.Equal(620, GameDataManager.Instance.userInfo.Ruby);
		Assert.False(claim.activeSelf);
		Assert.True(tab.transform.Find("RewardedButton").gameObject.activeSelf);
		Assert.False(World.Net.eventDic.ContainsKey(Protocol.GetSevenDayReward));
		GameManager.Instance.BackUI();

		string payload = null;
		GameManager.Instance.GetPayload(1, p => payload = p);
		Assert.Equal(1, World.Sent(Protocol.GenerateDeveloperPayload).GetInt("1"));
		SFSObject signed = World.Ok();
		signed.PutUtfString("1", "payload-1");
		Assert.Null(World.Reply(Protocol.GenerateDeveloperPayload, signed));
		Assert.Equal("payload-1", payload);

		GameObject first = World.Child(Screens.Prefab("FirstPayment UI"), "FirstPaymentWindow");
		for (int i = 0; i < 4; i++)
			Screens.RewardIcon(first, "Reward/" + i);
		Screens.Add<UILabel>(first, "ItemName");
		World.Child(first, "ObtainButton/Mask");
		Screens.Words(first);
		first.AddComponent<FirstPaymentWindow>();
		first.transform.parent.gameObject.AddComponent<FirstPaymentUIManager>();
		TownUIManager.Instance.townWindow.FirstPaymentButtonClick();
		FirstPaymentWindow window = FirstPaymentUIManager.Instance.firstPaymentWindow;
		Assert.Equal("300", window.transform.Find("Reward/1/Count").GetComponent<UILabel>().text);
		Assert.Equal(4, window.transform.Find("ItemName").GetComponent<UILabel>().text.Split('\n').Length);
		Assert.True(window.transform.Find("ObtainButton/Mask").gameObject.activeSelf);
		window.CloseButtonClick();
	}

	// The ruby shop screen: the six tabs over the item shop list (one product slot), the ruby and
	// sponsor tabs and the sponsor gauge.
	static RubyShopWindow RubyShop()
	{
		if (!AssetBundleManager.Instance.BundleObjList.ContainsKey("rubyshop ui"))
		{
			GameObject window = World.Child(Screens.Prefab("RubyShop UI"), "RubyShopWindow");
			GameObject pack = World.Child(window, "RubyShop/Slot");
			Screens.Add<UITexture>(pack, "Icon");
			Screens.Add<UILabel>(pack, "Name", "Price/lblAmount", "Price/lblBonusAmount", "Price/lblCost", "DivisionButton/Label", "Exp");
			foreach (string path in new[] { "Hot", "Best", "Button/Mask" })
				World.Child(pack, path);
			Screens.Words(pack);
			pack.AddComponent<UI.Shop.RubyShopHelperL>();
			UI.Shop.RubyShopSlot packs = World.Child(window, "RubyShop").AddComponent<UI.Shop.RubyShopSlot>();
			packs.listView = World.Child(window, "RubyShop/List").AddComponent<CUIListView>();
			packs.listView.m_Item = pack;
			GameObject sponsor = World.Child(window, "Sponser");
			Screens.Add<UILabel>(sponsor, "Left", "Center", "Right");
			for (int i = 0; i < 5; i++)
			{
				Screens.Add<UISprite>(sponsor, "SpoonTab/" + i + "/On");
				Screens.Add<UILabel>(sponsor, "SpoonTab/" + i + "/Label");
				Screens.Add<UI.Helper.TabButtonHelper>(sponsor, "SpoonTab/" + i);
			}
			foreach (string reward in new[] { "SpecialReward", "DailyReward" })
			{
				for (int i = 0; i < (reward == "SpecialReward" ? 4 : 2); i++)
				{
					Screens.RewardIcon(sponsor, reward + "/Grid/" + i);
					Screens.Add<UILabel>(sponsor, reward + "/Desc" + i);
				}
				World.Child(sponsor, reward + "/Button/Mask");
			}
			Screens.Words(sponsor);
			sponsor.AddComponent<UI.Shop.SponserSlot>();
			GameObject slot = World.Child(window, "ItemShop/Slot");
			Screens.Add<UITexture>(slot, "Icon", "Price/Icon");
			Screens.Add<UILabel>(slot, "Name", "Price/lblAmount", "Price/lblBonusAmount", "Price/lblCost");
			foreach (string path in new[] { "Hot", "Best", "Help" })
				World.Child(slot, path);
			Screens.Words(slot);
			slot.AddComponent<UI.Shop.ItemShopHelper>();
			UI.Shop.ItemShopSlot items = World.Child(window, "ItemShop").AddComponent<UI.Shop.ItemShopSlot>();
			items.listView = World.Child(window, "ItemShop/List").AddComponent<CUIListView>();
			items.listView.m_Item = slot;
			Screens.Add<UILabel>(window, "Spoon/Label", "Spoon/Gage/Label", "Spoon/Next", "Spoon/Gage/Next");
			Screens.Gauge(window, "Spoon/Gage");
			for (int i = 0; i < 6; i++)
			{
				Screens.Add<UISprite>(window, "Spoon/Icon/" + i);
				Screens.Tab(window, i, false);
			}
			Screens.Words(window);
			window.AddComponent<RubyShopWindow>();
			window.transform.parent.gameObject.AddComponent<RubyShopUIManager>();
		}
		TownUIManager.Instance.topMenuWindow.AddSocialButtonClick();
		return RubyShopUIManager.Instance.rubyShopWindow;
	}

	[Fact]
	public void HonorBoughtWithRubies()
	{
		World.Boot();
		Screens.Town();
		Screens.Spinner();
		Screens.RewardPopup();
		SelectWindow popup = Screens.ShopOffer();
		UI.Shop.ItemShopHelper honor = RubyShop().transform.Find("ItemShop/List").GetComponentInChildren<UI.Shop.ItemShopHelper>();
		Assert.Equal("20", honor.transform.Find("Price/lblCost").GetComponent<UILabel>().text);

		GameDataManager.Instance.userInfo.Ruby = 19;
		honor.BuyButtonClick();
		Assert.Equal(LocalizationData.Instance.GetPopupWord(83056).info, popup.transform.Find("Info").GetComponent<UILabel>().text);
		popup.NoButtonClick();
		Assert.DoesNotContain(Protocol.RubyShopBuyProduct, World.Net.SentCommendList);
		GameDataManager.Instance.userInfo.Ruby = 100;
		honor.BuyButtonClick();
		popup.YesButtonClick();
		SFSObject asked = World.Sent(Protocol.RubyShopBuyProduct);
		Assert.Equal(2, asked.GetInt("1"));
		Assert.Equal((byte)ShopType.Honor, asked.GetByte("2"));
		SFSObject goods = new SFSObject();
		goods.PutInt("2", 80);
		SFSObject points = new SFSObject();
		points.PutInt("1", 50);
		points.PutLong("2", GameKeyManager.Instance.CurTime.ConvertToUnixTimestamp());
		SFSObject update = new SFSObject();
		update.PutSFSArray("1", World.List(World.Reward(RewardDataType.Honer, 49004, 50)));
		update.PutSFSObject("9", goods);
		update.PutSFSObject("16", points);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		Assert.Null(World.Reply(Protocol.RubyShopBuyProduct, reply));

		Assert.Equal(80, GameDataManager.Instance.userInfo.Ruby);
		Assert.Equal(50, GameKeyManager.Instance.GetHonorPoint());
		Assert.True(PopupUIManager.Instance.rewardNotificationScrollWindow.gameObject.activeSelf);
		GameManager.Instance.BackUI();
		GameManager.Instance.BackUI();
	}

	// The sponsor levels whose special reward was taken come with the user info, so the sponsor
	// shop masks each of them; its tab opens on the player's VIP level with that level's shipped
	// special and daily rewards.
	[Fact]
	public void SponsorRewardsTakenComeWithUserInfo()
	{
		World.Boot();
		Screens.Town();
		SFSObject info = SampleAccount.LoginUserInfo();
		info.PutByteArray("37", new ByteArray(new byte[] { 1, 3 }));
		info.PutInt("23", 2);
		info.PutInt("24", 500);
		new LoginUserInfoData(info).Renew();

		Assert.True(GameManager.Instance.IsCompleteSpoonReward(1));
		Assert.False(GameManager.Instance.IsCompleteSpoonReward(2));
		Assert.True(GameManager.Instance.IsCompleteSpoonReward(3));
		RubyShop().TabButtonClick("5");
		Transform sponsor = RubyShopUIManager.Instance.rubyShopWindow.transform.Find("Sponser");
		GameObject taken = sponsor.Find("SpecialReward/Button/Mask").gameObject;
		Assert.Equal("100", sponsor.Find("SpecialReward/Grid/0/Count").GetComponent<UILabel>().text);
		Assert.Equal("4000", sponsor.Find("DailyReward/Grid/0/Count").GetComponent<UILabel>().text);
		Assert.False(taken.activeSelf);
		sponsor.GetComponent<UI.Shop.SponserSlot>().TabButtonClick("0");
		Assert.Equal("50", sponsor.Find("SpecialReward/Grid/0/Count").GetComponent<UILabel>().text);
		Assert.True(taken.activeSelf);
		// Level 4's tab measures the VIP exp against that level's.
		sponsor.GetComponent<UI.Shop.SponserSlot>().TabButtonClick("3");
		Assert.Equal("200", sponsor.Find("SpecialReward/Grid/0/Count").GetComponent<UILabel>().text);
		Transform gauge = RubyShopUIManager.Instance.rubyShopWindow.transform.Find("Spoon/Gage/Label");
		Assert.Equal("[FF2A00]500[-][FFFFFF]/2000[-]", gauge.GetComponent<UILabel>().text);
		GameManager.Instance.BackUI();

		// At the table's top level the gauge is full, and the sponsor tab opens on that level.
		info.PutInt("23", 20);
		info.PutInt("24", 500000);
		new LoginUserInfoData(info).Renew();
		RubyShopWindow window = RubyShop();
		Assert.Equal("500000/500000", gauge.GetComponent<UILabel>().text);
		window.TabButtonClick("5");
		Assert.Equal("1000", sponsor.Find("SpecialReward/Grid/0/Count").GetComponent<UILabel>().text);
		Assert.Equal(Screens.Word(0) + " Lv.20", window.transform.Find("Spoon/Next").GetComponent<UILabel>().text);
		GameManager.Instance.BackUI();
	}

	// The ruby tab lists the shipped ruby packs, each with its rubies.
	[Fact]
	public void RubyTabListsThePacks()
	{
		World.Boot();
		Screens.Town();
		// The store prices, which the town scene asks for as it starts.
		NonCreateSingleton<IAPManager>.Instance.SetPriece();
		RubyShopWindow window = RubyShop();
		window.TabButtonClick("0");
		Transform list = window.transform.Find("RubyShop/List");
		UI.Shop.RubyShopHelperL[] packs = list.GetComponentsInChildren<UI.Shop.RubyShopHelperL>();
		Assert.Equal(6, packs.Length);
		Assert.Equal("Ruby", packs[0].transform.Find("Name").GetComponent<UILabel>().text);
		Assert.Equal("300 " + Screens.Word(0), packs[1].transform.Find("Price/lblAmount").GetComponent<UILabel>().text);
		GameManager.Instance.BackUI();
	}
}
