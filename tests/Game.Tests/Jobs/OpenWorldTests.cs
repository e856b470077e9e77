using Sfs2X.Entities.Data;
using Xunit;

// Job 36: open world and parties. The player's own entry from town loads the open-world scene;
// another player joining the room is pushed with his heroes; he is listed among the room's players,
// his hero marked as his and not the player's own.
public class OpenWorldTests
{
	[Fact]
	public void JoiningPlayerIsListedWithHisHero()
	{
		World.Boot();
		GameManager game = GameManager.Instance;
		game.InitMultiUserDic();
		SFSObject hero = new SFSObject();
		hero.PutSFSObject("1", World.Hero(9101, 10005));
		hero.PutSFSArray("2", new SFSArray());
		hero.PutShort("3", 4);
		SFSObject user = new SFSObject();
		user.PutInt("1", 2001);
		user.PutUtfString("2", "Ally");
		user.PutInt("3", 1500);
		user.PutInt("4", 10005);
		user.PutShort("5", 2);
		user.PutSFSArray("6", World.List(hero));
		SFSObject push = new SFSObject();
		push.PutSFSArray("4", World.List(user));
		Assert.Null(World.Reply(Protocol.DungeonRoomJoin, push));

		NetworkUserInfo ally = game.multiUsersDic[2001];
		Assert.Equal("Ally", ally.nickname);
		Assert.Equal(2, ally.userDungeonIndex);
		Assert.Equal(4, ally.heroList[0].userHeroDungeonIndex);
		Assert.Equal(2001, ally.heroList[0].uidOfMaster);
		Assert.False(ally.heroList[0].isNetworkMine);
		Assert.False(HeroDataHelper.Instance.IsContainsKey(9101));
	}

	// A party member leaving is dropped from the party, which the player stays in.
	[Fact]
	public void LeavingMemberIsDroppedFromTheParty()
	{
		World.Boot();
		MultiManager multi = MultiManager.Instance;
		multi.ClearPartyMember();
		multi.AddPartyMember(new PartyUserInfo(SampleAccount.UserId, SampleAccount.Name, 1, 10005, 3, 10, 0, 0, 900, true, true, 0));
		multi.AddPartyMember(new PartyUserInfo(2001, "Ally", 2, 10005, 3, 10, 0, 0, 800, false, true, 0));
		SFSObject left = new SFSObject();
		left.PutInt("1", 2001);
		Assert.Null(World.Reply(Protocol.PartyRoomOut, left));

		Assert.False(multi.ContainUidInParty(2001));
		Assert.True(multi.ContainUidInParty(SampleAccount.UserId));
		multi.ClearPartyMember();
	}

	// The player's own entry into an open-world room, from town, loads its scene and starts the
	// room's quest list, which the scene's quest NPCs read as it opens; a quest the server hands
	// over later (as the quest popup adds a follow-up quest) is then offered by its NPC.
	[Fact]
	public void OwnEntryStartsTheQuestList()
	{
		World.Boot();
		Screens.Town();
		Screens.Loading();
		SFSObject joined = World.Ok();
		joined.PutInt("1", 7);
		joined.PutInt("2", 1234);
		joined.PutShort("3", 1);
		joined.PutSFSArray("4", new SFSArray());
		Assert.Null(World.Reply(Protocol.DungeonRoomJoin, joined));
		World.Frames(() => !LoadingManager.IsLoading);
		Assert.Equal("openworld_Lv1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		MultiManager.Instance.isInOpenWorld = false;

		SFSObject quest = new SFSObject();
		quest.PutInt("1", 1);
		quest.PutInt("2", 0);
		quest.PutByte("3", (byte)DungeonQuestState.IsAcceptable);
		DungeonQuestDataHelper.Instance.AddDungeonQuest(quest);
		Assert.Equal(1, DungeonQuestDataHelper.Instance.GetCurrentQuestFromNpcId(90001).id);
	}
}
