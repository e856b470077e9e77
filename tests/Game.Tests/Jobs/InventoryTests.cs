using System;
using System.Linq;
using Sfs2X.Entities.Data;
using Xunit;

// Job 11: items and buff items: using a buff item spends it and starts its buff, whose kind comes
// from the shipped buff-item table.
public class InventoryTests
{
	[Fact]
	public void BuffItemIsSpentAndBuffStarts()
	{
		World.Boot();
		int buffItem = ItemDataHelper.Instance.ItemDic.Keys.First(ItemDataHelper.Instance.IsBuffItem);
		SFSObject owned = new SFSObject();
		owned.PutInt("1", buffItem);
		owned.PutInt("2", 2);
		World.Give("5", owned);

		GameDataManager.Instance.UseBuffItem(buffItem);
		Assert.Equal(buffItem, World.Sent(Protocol.UseBuffItem).GetInt("1"));
		SFSObject left = new SFSObject();
		left.PutInt("1", buffItem);
		left.PutInt("2", 1);
		SFSObject update = new SFSObject();
		update.PutSFSArray("5", World.List(left));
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
	}
}
