using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 26: friends. The friend list with a special friend of 30 hours, whose buff comes from the
// shipped friendship tiers (the 72-hour tier), raised once the server pairs him by Bluetooth;
// a heart can be sent to a friend whose send cooldown is over. A request to a player of the
// search list is sent and, once accepted, the sent-request list is asked again; with the friend
// list full, the next request is refused.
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
		Assert.Null(World.Reply(Protocol.GetFriendList, reply));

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
		Assert.Null(World.Reply(Protocol.AddBlueToothFriend, paired));
		Assert.Equal(0.025f, friends.GetSpecailFriendBuff(FriendType.Couple), 4);
	}

	static SFSObject Player(int id)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", id);
		o.PutUtfString("2", "P" + id);
		o.PutInt("3", 0);
		o.PutInt("4", World.HeroId(0));
		o.PutInt("5", 12);
		return o;
	}

	[Fact]
	public void SearchListRequestThenFullListRefuses()
	{
		World.Boot();
		FriendShipDataHelper friends = FriendShipDataHelper.Instance;
		friends.friendList.Clear();
		friends.askFriendList.Clear();
		UILabel message = Screens.Message();
		GameObject window = World.Child(Screens.Prefab("FriendShip UI"), "FriendShipWindow");
		window.SetActive(false);
		GameObject row = World.Child(window, "SearchRow");
		Screens.Add<UITexture>(row, "Icon/Texture");
		Screens.Add<UILabel>(row, "Name");
		World.Child(row, "Button_Request/Mask");
		World.Child(row, "Button_Request/Icon");
		Screens.Words(row);
		row.AddComponent<SearchFriendHelper>();
		FriendShipWindow prefab = window.AddComponent<FriendShipWindow>();
		prefab.SearchCUIList = World.Child(window, "Search/List").AddComponent<CUIListView>();
		prefab.SearchCUIList.m_Item = row;
		prefab.RequestCUIList = World.Child(window, "Request/List").AddComponent<CUIListView>();
		prefab.RequestItem = new[] { World.Child(window, "AskRow") };
		window.transform.parent.gameObject.AddComponent<FriendShipUIManager>();
		FriendShipWindow screen = BaseUIManager<FriendShipUIManager>.Instance.friendShipWindow;

		screen.RefrashSearchFriendButton();
		World.Sent(Protocol.GetRecommendedFriendList);
		SFSObject found = World.Ok();
		found.PutSFSArray("1", World.List(Player(3001), Player(3002)));
		Assert.Null(World.Reply(Protocol.GetRecommendedFriendList, found));
		screen.SearchCUIList.transform.GetChild(0).GetComponent<SearchFriendHelper>().RequestFriendButton();
		Assert.Equal(3001, World.Sent(Protocol.SendFriendRequest).GetInt("1"));
		Assert.Null(World.Reply(Protocol.SendFriendRequest, World.Ok()));
		Assert.Equal(3002, Assert.Single(friends.recommendFriendList).userId);
		World.Sent(Protocol.GetFriendRequestList);

		friends.RenewFriendList(false);
		World.Sent(Protocol.GetFriendList);
		SFSObject full = World.Ok();
		full.PutSFSArray("1", World.List(Enumerable.Range(2100, 50).Select(id => Friend(id, 0, false, 0)).ToArray()));
		Assert.Null(World.Reply(Protocol.GetFriendList, full));
		screen.SearchCUIList.transform.GetChild(0).GetComponent<SearchFriendHelper>().RequestFriendButton();
		Assert.Equal(LocalizationData.Instance.GetWord(110110), message.text);
		Assert.DoesNotContain(Protocol.SendFriendRequest, World.Net.SentCommendList);
	}
}
