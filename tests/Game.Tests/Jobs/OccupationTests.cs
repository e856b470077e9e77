using Script.Data.Enum;
using Sfs2X.Entities.Data;
using Xunit;

// Job 35: chapter occupation. Heroes of the chapter's groups (shipped table) may hold it; the team
// saved for Normal chapter 1 fights the holder; a win is reported with that team, its heroes stay
// posted to the chapter (no longer free to place) and the result is shown.
public class OccupationTests
{
	[Fact]
	public void WonChapterKeepsTheTeamPosted()
	{
		World.Boot();
		World.Give("2", World.Hero(3501, 10005));
		HeroOccupationDataHelper occupation = HeroOccupationDataHelper.Instance;
		Assert.NotEmpty(occupation.GetHeroOccupationList(BalanceType.Normal, 1));
		occupation.GetHeroOccupationSet(BalanceType.Normal, 1).heros[0] = 3501;
		occupation.occupationUserData = new OccupationUserInfo { balanceType = BalanceType.Normal, chapterNum = 1, id = 2001 };
		occupation.occupationResultMsg = string.Empty;

		Hero posted = HeroDataHelper.Instance.GetHero(3501);
		Assert.Contains(posted, HeroDataHelper.Instance.GetOccupationList(BalanceType.Normal, 1));

		HeroManager.Instance.SendEndOccupation(true);
		SFSObject end = World.Sent(Protocol.EndChapterOccupation);
		Assert.Equal((byte)BalanceType.Normal, end.GetByte("1"));
		Assert.Equal(1, end.GetByte("2"));
		Assert.Equal(new[] { 3501, -1, -1 }, end.GetIntArray("3"));
		Assert.Equal(2001, end.GetInt("5"));
		Assert.Equal(1, end.GetByte("6"));
		World.Reply(Protocol.EndChapterOccupation, World.Ok());

		Assert.Equal(AdventureType.Occupation, posted.adventureType);
		Assert.DoesNotContain(posted, HeroDataHelper.Instance.GetOccupationList(BalanceType.Normal, 1));
		World.Frames(() => occupation.occupationResultMsg != string.Empty, 5);
		Assert.Equal(string.Format(LocalizationData.Instance.GetWord(85080), SampleAccount.Name), occupation.occupationResultMsg);
		occupation.GetHeroOccupationSet(BalanceType.Normal, 1).heros[0] = -1;
	}

	// A lost fight posts no hero and shows the loss.
	[Fact]
	public void LostChapterPostsNoOne()
	{
		World.Boot();
		World.Give("2", World.Hero(3502, 10005));
		HeroOccupationDataHelper occupation = HeroOccupationDataHelper.Instance;
		occupation.GetHeroOccupationSet(BalanceType.Normal, 2).heros[0] = 3502;
		occupation.occupationUserData = new OccupationUserInfo { balanceType = BalanceType.Normal, chapterNum = 2, id = 2002 };
		occupation.occupationResultMsg = string.Empty;

		HeroManager.Instance.SendEndOccupation(false);
		Assert.Equal(0, World.Sent(Protocol.EndChapterOccupation).GetByte("6"));
		World.Reply(Protocol.EndChapterOccupation, World.Ok());

		Assert.Equal(AdventureType.NONE, HeroDataHelper.Instance.GetHero(3502).adventureType);
		World.Frames(() => occupation.occupationResultMsg != string.Empty, 5);
		Assert.Equal(LocalizationData.Instance.GetWord(85128), occupation.occupationResultMsg);
		occupation.GetHeroOccupationSet(BalanceType.Normal, 2).heros[0] = -1;
	}
}
