using Sfs2X.Entities.Data;
using Sfs2X.Util;
using UnityEngine;
using Xunit;

// Job 12: shops: the seven-day ruby card on the ruby package screen (claimed once a day, the server
// pays and counts down, the tab then shows it claimed) and the first step of a store purchase, the
// payload the server signs for it.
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
	}

	// The sponsor levels whose special reward was taken come with the user info, so the sponsor
	// shop masks each of them.
	[Fact]
	public void SponsorRewardsTakenComeWithUserInfo()
	{
		World.Boot();
		SFSObject info = SampleAccount.LoginUserInfo();
		info.PutByteArray("37", new ByteArray(new byte[] { 1, 3 }));
		new LoginUserInfoData(info).Renew();

		Assert.True(GameManager.Instance.IsCompleteSpoonReward(1));
		Assert.False(GameManager.Instance.IsCompleteSpoonReward(2));
		Assert.True(GameManager.Instance.IsCompleteSpoonReward(3));
	}
}
