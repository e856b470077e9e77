using System;
using System.Linq;
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 11: items and buff items: using a buff item spends it and starts its buff, whose kind comes
// from the shipped buff-item table. A full inventory's notice offers more slots: its buy button
// opens the ruby price confirmation with the shipped popup texts, and buying sends the request and
// takes the server's new size.
public class InventoryTests
{
	[Fact]
	public void BuffItemIsSpentAndBuffStarts()
	{
		World.Boot();
		int buffItem = ItemDataHelper.Instance.ItemDic.Keys.First(ItemDataHelper.Instance.IsBuffItem);
		World.Give("5", World.Item(buffItem, 2));

		GameDataManager.Instance.UseBuffItem(buffItem);
		Assert.Equal(buffItem, World.Sent(Protocol.UseBuffItem).GetInt("1"));
		SFSObject update = new SFSObject();
		update.PutSFSArray("5", World.List(World.Item(buffItem, 1)));
		SFSObject buff = new SFSObject();
		buff.PutInt("1", buffItem);
		buff.PutLong("2", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 3600000L);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		reply.PutSFSObject("2", buff);
		Assert.Null(World.Reply(Protocol.UseBuffItem, reply));

		Assert.Equal(1, ItemDataHelper.Instance.GetItem(buffItem));
		IngameBuffInfo started = GameDataManager.Instance.curIngameBuffs.Find(b => b.itemId == buffItem);
		Assert.True(started.onBuff);

		// The top menu's buff bar, opened, tells the buff with its value: the table's 100 per mille.
		Screens.Town();
		// Another job's screen may have left the top menu hidden.
		TownUIManager.Instance.topMenuWindow.gameObject.SetActive(true);
		GameObject bar = TownUIManager.Instance.topMenuWindow.transform.Find("TopMenu/13_Buff").gameObject;
		bar.SetActive(true);
		bar.GetComponent<BattleBuffSlot>().SlotButtonClick();
		// A guild buff left on by another job comes first.
		int slot = (GuildData.Instance.guildBuff.onBuff ? 1 : 0) + GameDataManager.Instance.curIngameBuffs.IndexOf(started);
		UILabel info = bar.transform.Find("TopAnchor/Bar/Grid/" + slot + "/Desc/Info").GetComponent<UILabel>();
		World.Frames(() => !string.IsNullOrEmpty(info.text));
		Assert.Contains("+10%", info.text);
		bar.GetComponent<BattleBuffSlot>().SlotButtonClick();
		bar.SetActive(false);
	}

	[Fact]
	public void FullInventoryNoticeBuysMoreSlots()
	{
		World.Boot();
		Screens.Town();
		Screens.Message();
		GameObject host = Screens.RewardPopup().transform.parent.gameObject;
		GameObject full = World.Child(host, "InvenFullNotiPopup");
		Screens.Add<UILabel>(full, "Window/Label", "Inner/Label", "GoBtn/Button/Label");
		Screens.Words(full);
		InvenFullNotiPopup notice = full.AddComponent<InvenFullNotiPopup>();
		notice.Init();
		GameObject buy = World.Child(host, "DirectBuyWindow");
		Screens.Add<UILabel>(buy, "Title", "Message", "GoodsPoint/Label");
		Screens.Add<UITexture>(buy, "GoodsPoint/Icon");
		World.Child(buy, "GoodsPoint").AddComponent<GoodPointSlot>();
		Screens.Words(buy);
		// The shared popups' host is built with its reward window only (Screens.RewardPopup); the
		// price confirmation is set where its Init would keep it.
		typeof(PopupUIManager).GetProperty("directBuyWindow").SetValue(PopupUIManager.Instance, buy.AddComponent<DirectBuyWindow>());
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Dia, 1000);
		int size = HeroDataHelper.Instance.MaxCount;

		notice.ShowPopup(RewardDataType.Hero);
		Assert.False(string.IsNullOrEmpty(full.transform.Find("Window/Label").GetComponent<UILabel>().text));
		notice.InvenButton();
		Assert.False(string.IsNullOrEmpty(buy.transform.Find("Title").GetComponent<UILabel>().text));
		Assert.Equal(string.Format(LocalizationData.Instance.GetPopupWord(90005).info, BasisType.INVENTORY_ADD_COUNT.GetInt(1)), buy.transform.Find("Message").GetComponent<UILabel>().text);
		PopupUIManager.Instance.directBuyWindow.BuyButton();
		Assert.Equal(1, World.Sent(Protocol.AddInvenSlot).GetByte("1"));
		SFSObject reply = World.Ok();
		reply.PutInt("2", size + 10);
		Assert.Null(World.Reply(Protocol.AddInvenSlot, reply));
		Assert.Equal(size + 10, HeroDataHelper.Instance.MaxCount);
	}
}
