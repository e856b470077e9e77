using System.Linq;
using Sfs2X.Entities.Data;
using Xunit;

// Job 21: season ranking. Last season's list of one category as RankingFamePopup asks for it (its
// rows read by the popup's own BeforeRankInfo), then that category's reward claimed.
public class RankingTests
{
	static SFSObject Row(byte rank, string name, int point)
	{
		SFSObject o = new SFSObject();
		o.PutByte("1", rank);
		o.PutUtfString("2", name);
		o.PutInt("3", 0);
		o.PutInt("4", 30);
		o.PutInt("5", 10001);
		o.PutInt("6", point);
		return o;
	}

	[Fact]
	public void LastSeasonListThenRewardClaim()
	{
		World.Boot();
		byte battle = (byte)((int)RankingBoardWindow.RankingType.Battle + 1);
		SFSObject ask = SFSObject.NewInstance();
		ask.PutByte("1", battle);
		RankingFamePopup.BeforeRankInfo[] rows = null;
		Protocol.GetBeforeSeasonRanking.Send(ask, (ok, sfs, code, rc) =>
			rows = Enumerable.Range(0, sfs.GetSFSArray("1").Count).Select(i => new RankingFamePopup.BeforeRankInfo(sfs.GetSFSArray("1").GetSFSObject(i))).ToArray());
		World.Sent(Protocol.GetBeforeSeasonRanking);
		SFSObject list = World.Ok();
		list.PutSFSArray("1", World.List(Row(2, "Second", 900), Row(1, "First", 1200)));
		World.Reply(Protocol.GetBeforeSeasonRanking, list);
		Assert.Equal("First", rows.Single(r => r.rank == 1).name);
		Assert.Equal(900, rows.Single(r => r.rank == 2).point);

		Protocol.GetSeasonRankingReward.Send(ask, (ok, sfs, code, rc) => new GameUpdateData(sfs.GetSFSObject("1"), false).Renew(false));
		World.Sent(Protocol.GetSeasonRankingReward);
		SFSObject goods = new SFSObject();
		goods.PutInt("2", 777);
		SFSObject update = new SFSObject();
		update.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", update);
		World.Reply(Protocol.GetSeasonRankingReward, reply);
		Assert.Equal(777, GameDataManager.Instance.userInfo.Ruby);
	}
}
