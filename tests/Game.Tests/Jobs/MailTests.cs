using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Xunit;

// Job 28: mail. A new-mail push lights the mark; the list is read into MailData as the gift window
// does, and opening a mail pays its gift.
public class MailTests
{
	[Fact]
	public void NewMailIsListedThenOpened()
	{
		World.Boot();
		GameDataManager.Instance.IsNewMail = false;
		World.Reply(Protocol.UserReceivedNewMail, new SFSObject());
		Assert.True(GameDataManager.Instance.IsNewMail);

		List<MailData> mails = new List<MailData>();
		Protocol.GetMailList.Send(null, (ok, sfs, code, rc) =>
		{
			for (int i = 0; i < sfs.GetSFSArray("1").Count; i++)
			{
				MailData m = new MailData();
				m.SetMailData(sfs.GetSFSArray("1").GetSFSObject(i));
				mails.Add(m);
			}
		});
		World.Sent(Protocol.GetMailList);
		SFSObject mail = new SFSObject();
		mail.PutInt("1", 31);
		mail.PutByte("2", (byte)MailType.Gift);
		mail.PutByte("3", (byte)RewardDataType.Ruby);
		mail.PutInt("4", 50);
		mail.PutInt("5", 0);
		mail.PutByte("6", 0);
		mail.PutInt("7", 0);
		mail.PutLong("8", GameKeyManager.Instance.CurTime.AddDays(7).ConvertToUnixTimestamp());
		SFSObject list = World.Ok();
		list.PutSFSArray("1", World.List(mail));
		World.Reply(Protocol.GetMailList, list);
		MailData gift = Assert.Single(mails);
		Assert.Equal(RewardDataType.Ruby, gift.reward.type);
		Assert.Equal(50, gift.reward.count);
		Assert.True(gift.expireDate > GameKeyManager.Instance.CurTime.AddDays(6));

		SFSObject open = SFSObject.NewInstance();
		open.PutInt("1", gift.index);
		Protocol.ReadMailAndGetGift.Send(open, (ok, sfs, code, rc) => new GameUpdateData(sfs.GetSFSObject("1")).Renew());
		Assert.Equal(31, World.Sent(Protocol.ReadMailAndGetGift).GetInt("1"));
		SFSObject goods = new SFSObject();
		goods.PutInt("2", GameDataManager.Instance.userInfo.Ruby + 50);
		SFSObject update = new SFSObject();
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		int before = GameDataManager.Instance.userInfo.Ruby;
		World.Reply(Protocol.ReadMailAndGetGift, reply);
		Assert.Equal(before + 50, GameDataManager.Instance.userInfo.Ruby);
	}
}
