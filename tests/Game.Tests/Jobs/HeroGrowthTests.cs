using Sfs2X.Entities.Data;
using Xunit;

// Job 7: hero growth, here its last step: dissolving a hero, which the server answers with the hero
// removed and the rewards paid.
public class HeroGrowthTests
{
	[Fact]
	public void DissolvedHeroIsRemovedAndPaid()
	{
		World.Boot();
		World.Give("2", World.Hero(701, World.HeroId(1)));

		HeroDataHelper.Instance.DissolveHero(new[] { 701 });
		Assert.Equal(new[] { 701 }, World.Sent(Protocol.HeroDecompose).GetIntArray("1"));
		SFSObject result = new SFSObject();
		result.PutIntArray("6", new[] { 701 });
		result.PutSFSArray("1", World.List(World.Reward(RewardDataType.Segel, 0, 500)));
		SFSObject goods = new SFSObject();
		goods.PutInt("1", 10500);
		result.PutSFSObject("9", goods);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(result));
		World.Reply(Protocol.HeroDecompose, reply);

		Assert.False(HeroDataHelper.Instance.IsContainsKey(701));
		Assert.Equal(10500, GameDataManager.Instance.userInfo.Shekel);
	}
}
