using Sfs2X.Entities.Data;
using Xunit;

// Job 26: friends. The friend list with a special friend of 30 hours, whose buff comes from the
// shipped friendship tiers (the 48-hour tier), raised once the server pairs him by Bluetooth;
// a heart can be sent to a friend whose send cooldown is over.
public class FriendTests
{
	static SFSObject Friend(int id, byte special, bool online, long since)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", id);
		o.PutUtfString("2", "F" + id);
		o.PutInt("3", 20);
		o.PutInt("4", 0);
		o.PutInt("5", 10001);
		o.PutByte("6", special);
		o.PutLong("7", since);
		o.PutInt("8", 0);
		o.PutBool("9", online);
		o.PutLong("10", since);
		o.PutByte("11", 0);
		o.PutLong("12", since);
		return o;
	}

	[Fact]
	public void SpecialFriendBuffFollowsTheTierAndBluetooth()
	{
		World.Boot();
		FriendShipDataHelper friends = FriendShipDataHelper.Instance;
		friends.BluetoothFriendList.Clear();
		long since = GameKeyManager.Instance.CurTime.AddHours(-30).ConvertToUnixTimestamp();
		friends.RenewFriendList(false);
		World.Sent(Protocol.GetFriendList);
		SFSObject reply = World.Ok();
		reply.PutSFSArray("1", World.List(Friend(2001, (byte)FriendType.Couple, true, since), Friend(2002, 0, false, since)));
		World.Reply(Protocol.GetFriendList, reply);

		Assert.Equal(2, friends.friendList.Count);
		Assert.Equal(2001, Assert.Single(friends.GetOnlineFriendList()).userId);
		// A heart can go to him again: his send cooldown ("12") ended 30 hours ago; once sent, the
		// friend row's cooldown runs again.
		Assert.True(friends.friendList[0].isSendHonor);
		friends.friendList[0].honorTime = GameKeyManager.Instance.CurTime.AddHours(1);
		Assert.False(friends.friendList[0].isSendHonor);
		Assert.Equal(0.02f, friends.GetSpecailFriendBuff(FriendType.Couple), 4);
		Assert.Equal(0f, friends.GetSpecailFriendBuff(FriendType.Mento));

		SFSObject paired = new SFSObject();
		paired.PutInt("1", 2001);
		World.Reply(Protocol.AddBlueToothFriend, paired);
		Assert.Equal(0.025f, friends.GetSpecailFriendBuff(FriendType.Couple), 4);
	}
}
