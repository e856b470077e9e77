using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

// Job 12: shops: the seven-day ruby card (claimed once a day, the server pays and counts down) and
// the first step of a store purchase, the payload the server signs for it.
public class ShopTests
{
	[Fact]
	public void SevenDayCardOnceADayAndPurchasePayload()
	{
		World.Boot();
		GameDataManager.Instance.InitSevenCard(3, false);
		GameDataManager.Instance.RewardSevenCard();
		World.Sent(Protocol.GetSevenDayReward);
		SFSObject goods = new SFSObject();
		goods.PutInt("2", 620);
		SFSObject update = new SFSObject();
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		reply.PutInt("2", 2);
		World.Reply(Protocol.GetSevenDayReward, reply);
		GameDataManager.Instance.RewardSevenCard();

		Assert.True(GameDataManager.Instance.IsRewardedSevenCard);
		Assert.Equal(620, GameDataManager.Instance.userInfo.Ruby);
		Assert.False(World.Net.eventDic.ContainsKey(Protocol.GetSevenDayReward));

		string payload = null;
		GameManager.Instance.GetPayload(1, p => payload = p);
		Assert.Equal(1, World.Sent(Protocol.GenerateDeveloperPayload).GetInt("1"));
		SFSObject signed = World.Ok();
		signed.PutUtfString("1", "payload-1");
		World.Reply(Protocol.GenerateDeveloperPayload, signed);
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
