using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 28: mail, on the mailbox screen. A new-mail push lights the mark; the mailbox lists the
// current tab's mails, each row with its reward and time left; a row's receive button pays its
// gift and drops it from the list. Receive-all claims the tab's mails one request at a time.
public class MailTests
{
	static GiftWindow Open()
	{
		World.Boot();
		if (!GiftUIManager.IsInstance)
		{
			GameObject window = World.Child(Screens.Prefab("Gift UI"), "GiftWindow");
			for (int i = 0; i < 3; i++)
				Screens.Tab(window, i, true);
			World.Child(window, "ItemCount/AllBtn");
			Screens.Add<UILabel>(window, "ItemCount/Count");
			Screens.Add<UISprite>(window, "ItemCount/Bg");
			GameObject row = World.Child(window, "Back_Gift/Back_List/Slot");
			row.SetActive(false);
			Screens.Add<UITexture>(row, "UserIcon/Icon");
			Screens.Add<UILabel>(row, "Name", "Inner/Timer");
			Screens.RewardIcon(row, "RewardIcon");
			Screens.Words(row);
			row.AddComponent<GiftSlotHelper>();
			Screens.Words(window);
			GiftWindow prefab = window.AddComponent<GiftWindow>();
			prefab.giftListView = World.Child(window, "Back_Gift/Back_List/Scroll").AddComponent<CUIListView>();
			prefab.giftListView.m_Item = row;
			window.transform.parent.gameObject.AddComponent<GiftUIManager>();
		}
		return GiftUIManager.Instance.giftWindow;
	}

	static SFSObject Mail(int index, MailType type, RewardDataType reward, int id, int count)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", index);
		o.PutByte("2", (byte)type);
		o.PutByte("3", (byte)reward);
		o.PutInt("4", count);
		o.PutInt("5", id);
		o.PutByte("6", 0);
		o.PutInt("7", 0);
		o.PutLong("8", GameKeyManager.Instance.CurTime.AddDays(7).ConvertToUnixTimestamp());
		return o;
	}

	// The mailbox opens on the server's list.
	static void List(GiftWindow window, params SFSObject[] mails)
	{
		window.ShowWindow();
		World.Sent(Protocol.GetMailList);
		SFSObject list = World.Ok();
		list.PutSFSArray("1", World.List(mails));
		Assert.Null(World.Reply(Protocol.GetMailList, list));
	}

	// A claim's reply: the rubies it gave and the new total.
	internal static SFSObject Claimed(int rubies)
	{
		SFSObject goods = new SFSObject();
		goods.PutInt("2", GameDataManager.Instance.userInfo.Ruby + rubies);
		SFSObject update = new SFSObject();
		update.PutSFSArray("1", World.List(World.Reward(RewardDataType.Ruby, 49002, rubies)));
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		return reply;
	}

	[Fact]
	public void NewMailIsListedThenItsGiftReceived()
	{
		GiftWindow window = Open();
		GameDataManager.Instance.IsNewMail = false;
		Assert.Null(World.Reply(Protocol.UserReceivedNewMail, new SFSObject()));
		Assert.True(GameDataManager.Instance.IsNewMail);

		List(window, Mail(31, MailType.Gift, RewardDataType.Ruby, 49002, 50), Mail(32, MailType.System, RewardDataType.Ruby, 49002, 10));
		Assert.True(window.gameObject.activeSelf);
		UILabel count = window.transform.Find("ItemCount/Count").GetComponent<UILabel>();
		Assert.Equal("1", count.text);
		Transform row = window.giftListView.transform.GetChild(0);
		Assert.Equal("50", row.Find("RewardIcon/Count").GetComponent<UILabel>().text);
		Assert.StartsWith("6", row.Find("Inner/Timer").GetComponent<UILabel>().text);

		Screens.Spinner();
		RewardNotificationScrollWindow popup = Screens.RewardPopup();
		popup.gameObject.SetActive(false);
		int rubies = GameDataManager.Instance.userInfo.Ruby;
		row.GetComponent<GiftSlotHelper>().ReceiptButtonClick();
		Assert.Equal(31, World.Sent(Protocol.ReadMailAndGetGift).GetInt("1"));
		Assert.Null(World.Reply(Protocol.ReadMailAndGetGift, Claimed(50)));
		Assert.Equal(rubies + 50, GameDataManager.Instance.userInfo.Ruby);
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("0", count.text);
	}

	// Receive-all leaves a hero's mail to be opened on its own, claims the others one request at a
	// time and shows their rewards merged in one popup.
	[Fact]
	public void ReceiveAllSkipsHeroesAndMergesTheRest()
	{
		GiftWindow window = Open();
		List(window, Mail(41, MailType.Gift, RewardDataType.Ruby, 49002, 20), Mail(42, MailType.Gift, RewardDataType.Hero, World.HeroId(0), 1),
			Mail(43, MailType.Gift, RewardDataType.Ruby, 49002, 30));
		Screens.Spinner();
		RewardNotificationScrollWindow popup = Screens.RewardPopup();
		popup.gameObject.SetActive(false);

		window.AllReceiptButtonClick();
		Assert.Equal(41, World.Sent(Protocol.ReadMailAndGetGift).GetInt("1"));
		Assert.Null(World.Reply(Protocol.ReadMailAndGetGift, Claimed(20)));
		Assert.Equal(43, World.Sent(Protocol.ReadMailAndGetGift).GetInt("1"));
		Assert.Null(World.Reply(Protocol.ReadMailAndGetGift, Claimed(30)));
		World.Frames(() => popup.gameObject.activeSelf);
		Assert.Equal("50", popup.transform.Find("Reward/0/Count").GetComponent<UILabel>().text);
		Assert.False(popup.transform.Find("Reward/1").gameObject.activeSelf);
		Assert.Equal("1", window.transform.Find("ItemCount/Count").GetComponent<UILabel>().text);
	}
}
