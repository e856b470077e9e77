using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

// Job 6: the hero list (packed records from the server, their data from the shipped hero table)
// and an automatic 3-hero team: the strongest heroes, one of each kind, seated once the server
// accepts the setting.
public class HeroTeamTests
{
	static ByteArray Record(int netId, int heroId, short level)
	{
		ByteArray b = new ByteArray();
		b.WriteInt(netId);
		b.WriteInt(heroId);
		b.WriteShort(level);
		b.WriteByte(3);
		for (int i = 0; i < 4; i++)
			b.WriteByte(0);
		return b;
	}

	[Fact]
	public void HeroListThenAutoTeam()
	{
		World.Boot();
		bool loaded = false;
		HeroDataHelper.Instance.LoadServerData(() => loaded = true);
		World.Sent(Protocol.GetHeroList);
		SFSObject list = World.Ok();
		SFSArray heroes = new SFSArray();
		heroes.AddByteArray(Record(601, World.HeroId(0), 5));
		heroes.AddByteArray(Record(602, World.HeroId(0), 20));
		heroes.AddByteArray(Record(603, World.HeroId(1), 5));
		heroes.AddByteArray(Record(604, World.HeroId(2), 5));
		list.PutSFSArray("1", heroes);
		World.Reply(Protocol.GetHeroList, list);
		Assert.True(loaded);
		Assert.Equal(20, (int)HeroDataHelper.Instance.GetHero(602).curLevel);

		HeroDataHelper.Instance.SetAutoSeat3(1, () => { });
		SFSObject setting = (SFSObject)World.Sent(Protocol.ChangeHeroSetting).GetSFSObject("6");
		int[] seats = setting.GetIntArray("2").Take(3).ToArray();
		Assert.Equal(1, setting.GetByte("1"));
		Assert.Equal(3, seats.Select(n => (int)HeroDataHelper.Instance.GetHero(n).ID).Distinct().Count());
		World.Reply(Protocol.ChangeHeroSetting, World.Ok());

		Assert.Equal(seats, GameDataManager.Instance.userInfo.GetTeamInfo(1).EquipHeroList.Take(3).ToArray());
		Assert.All(seats, n => Assert.True(HeroDataHelper.Instance.GetHero(n).isSeat3));
	}
}
