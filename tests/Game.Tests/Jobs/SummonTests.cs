using System;
using Sfs2X.Entities.Data;
using Xunit;

// Job 10: summon: the summon-stone packages from the shipped gasha table, and the weekly hero of
// the summon gate, asked once and kept until its week ends.
public class SummonTests
{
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
		week.PutLong("3", now - 86400000L);
		week.PutLong("4", now + 6 * 86400000L);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(week));
		World.Reply(Protocol.GetGashaSummonGateInfo, reply);
		GameDataManager.Instance.GetWeekHeroData(() => calls++);

		Assert.Equal(2, calls);
		Assert.Equal(10003, GameDataManager.Instance.weekHeroIds[0]);
		Assert.False(World.Net.eventDic.ContainsKey(Protocol.GetGashaSummonGateInfo));
	}
}
