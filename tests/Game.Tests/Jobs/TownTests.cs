using Sfs2X.Entities.Data;
using Sfs2X.Util;
using Xunit;

// Job 4: entering town, which the town screen asks for as it shows (its badges and flags), and the
// town's shared room: the room snapshot, then another player joining it, pushed by the server.
public class TownTests
{
	static SFSObject Player(int id, string name)
	{
		ByteArray b = new ByteArray();
		b.WriteInt(id);
		b.WriteInt(World.HeroId(0));
		b.WriteShort(150);
		b.WriteShort(0);
		b.WriteShort(-250);
		b.WriteInt(12);
		b.WriteInt(0);
		b.WriteInt(id * 10);
		for (int i = 0; i < 5; i++)
			b.WriteByte(0);
		SFSObject p = new SFSObject();
		p.PutUtfString("1", name);
		p.PutUtfString("2", "");
		p.PutByteArray("3", b);
		return p;
	}

	[Fact]
	public void TownFlagsThenRoomSnapshotAndJoin()
	{
		World.Boot();
		Screens.Town();
		// A return to town: the day's notices and attendance (the bonus job) showed at the first entry.
		NoticeUIManager.isNoticeOnShow = true;
		TownUIManager.Instance.townWindow.SetActive(true);
		World.Sent(Protocol.EnterTown);
		SFSObject town = SampleAccount.EnterTown();
		town.PutByte("6", 1);
		town.PutByte("8", 1);
		Assert.Null(World.Reply(Protocol.EnterTown, town));
		Assert.True(GameDataManager.Instance.IsNewMail);
		Assert.True(FriendShipDataHelper.Instance.isNewFriendRequest);

		World.Net.EnterTownRoom();
		Assert.Equal((int)GameDataManager.Instance.userInfo.LeaderID, World.Sent(Protocol.EnterTownRoom).GetInt("1"));
		SFSObject room = World.Ok();
		room.PutInt("1", SampleAccount.UserId);
		room.PutUtfString("2", "");
		SFSArray users = new SFSArray();
		users.AddSFSObject(Player(2001, "Neighbour"));
		room.PutSFSArray("3", users);
		// Each player's character is then built from the player bundles, engine assets that are not
		// here, so what that throws is not looked at.
		World.Reply(Protocol.EnterTownRoom, room);
		SFSObject join = new SFSObject();
		join.PutSFSObject("1", Player(2002, "Visitor"));
		World.Reply(Protocol.JoinTownRoomUser, join);

		MultiCharacter neighbour = MultiManager.Instance.MultiCharDatas[2001];
		Assert.Equal("Neighbour", neighbour.name);
		Assert.Equal(-2.5f, neighbour.z, 3);
		Assert.Equal(20020, MultiManager.Instance.MultiCharDatas[2002].heroNetId);
		MultiManager.Instance.ClearMultiChar();
		TownUIManager.Instance.townWindow.gameObject.SetActive(false);
	}

	// The daily reset pushed by the server moves the next reset times on: a day, and a week when
	// the weekly reset passed too.
	[Fact]
	public void DailyResetMovesNextResetTimes()
	{
		World.Boot();
		GameKeyManager keys = GameKeyManager.Instance;
		System.DateTime day = keys.ServerResetHour;
		System.DateTime week = keys.ServerResetDayOfWeek;
		SFSObject reset = new SFSObject();
		reset.PutBool("1", true);
		Assert.Null(World.Reply(Protocol.ResetDaily, reset));

		Assert.Equal(day.AddDays(1), keys.ServerResetHour);
		Assert.Equal(week.AddDays(7), keys.ServerResetDayOfWeek);
	}
}
