using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

// Job 34: training. A training finished while away is named in the dispatch progress; on the way
// to training the hero's details are fetched and, having no learned skill yet, the trained one is
// chosen for him.
public class TrainingTests
{
	[Fact]
	public void FinishedTrainingSkillIsTakenOn()
	{
		World.Boot();
		World.Give("2", World.Hero(3401, 10005));
		GameDataManager data = GameDataManager.Instance;
		data.InitDispatchData();
		World.Sent(Protocol.GetAdventureProgressInfo);
		SFSObject trained = new SFSObject();
		trained.PutInt("1", 3401);
		trained.PutInt("2", 7);
		SFSObject progress = World.Ok();
		progress.PutSFSArray("1", new SFSArray());
		progress.PutSFSObject("2", trained);
		World.Reply(Protocol.GetAdventureProgressInfo, progress);

		data.CheckBeforeTraining();
		Assert.Equal(3401, World.Sent(Protocol.GetHeroInfo).GetInt("1"));
		ByteArray b = new ByteArray();
		b.WriteInt(3401);
		b.WriteInt(10005);
		b.WriteShort(5);
		for (int i = 0; i < 5; i++)
			b.WriteByte(0);
		b.WriteInt(0);
		b.WriteByte(1);
		b.WriteByte(1);
		b.WriteInt(0);
		b.WriteShort(0);
		SFSObject detail = World.Ok();
		detail.PutByteArray("1", b);
		detail.PutSFSArray("2", new SFSArray());
		World.Reply(Protocol.GetHeroInfo, detail);
		SFSObject choice = World.Sent(Protocol.SelectTraniningPassiveSkill);
		Assert.Equal(3401, choice.GetInt("1"));
		Assert.Equal(7, choice.GetInt("2"));
		World.Reply(Protocol.SelectTraniningPassiveSkill, World.Ok());

		Assert.Equal(7, (int)HeroDataHelper.Instance.GetHero(3401).addPassiveSkill);
		Assert.False(data.haveBeforeTraining);
		Assert.False(GameManager.Instance.uiMoveLock);
	}
}
