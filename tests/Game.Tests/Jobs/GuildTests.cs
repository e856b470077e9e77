using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

// Job 22: founding a guild on the create tab, refused below the shipped shekel cost and sent at
// it; the player's guild as the guild screens load it (info, members and today's attendance), the
// attendance popup with its level's shipped rewards and the buff tab with each buff's next level,
// then a change of the guild's info pushed by the server.
public class GuildTests
{
	public static SFSObject Info(int id, int level, int master)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", id);
		o.PutUtfString("2", "Seals");
		o.PutInt("3", level);
		o.PutInt("4", 0);
		o.PutInt("5", 0);
		o.PutByte("6", 3);
		o.PutInt("7", master);
		o.PutUtfString("8", "hello");
		o.PutBool("9", true);
		o.PutInt("10", 1);
		o.PutInt("11", 5);
		o.PutInt("12", 0);
		o.PutInt("13", 0);
		o.PutInt("14", 6);
		return o;
	}

	public static SFSObject Member(int id, bool attended)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", id);
		o.PutUtfString("2", "M" + id);
		o.PutInt("3", 10);
		o.PutInt("4", 10001);
		o.PutInt("5", 0);
		o.PutInt("6", 0);
		o.PutBool("7", true);
		o.PutLong("8", 0);
		o.PutByte("9", 0);
		o.PutLong("10", 0);
		o.PutBool("11", attended);
		o.PutBool("12", false);
		return o;
	}

	// The guild manager rejects both pending join requests: the member count stays as it was.
	[Fact]
	public void RejectAllKeepsTheMemberCount()
	{
		World.Boot();
		Load(null);
		GameObject row = new GameObject("Row");
		Screens.Add<UITexture>(row, "Icon/Icon");
		Screens.Add<UILabel>(row, "Name", "State/Label", "FightPoint/Label");
		Screens.Words(row);
		row.AddComponent<GuildJoinMemberHelper>();
		GameObject root = new GameObject("JoinPopup");
		root.SetActive(false);
		Screens.Add<UILabel>(root, "Inner1/Label");
		Screens.Words(root);
		GuildJoinPopup popup = root.AddComponent<GuildJoinPopup>();
		popup.joinMemberListView = World.Child(root, "List").AddComponent<CUIListView>();
		popup.joinMemberListView.m_Item = row;
		popup.Init();
		popup.ShowWindow();
		World.Sent(Protocol.GetGuildRequestList);
		SFSArray requests = new SFSArray();
		for (int i = 1; i <= 2; i++)
		{
			SFSObject o = new SFSObject();
			foreach (string key in new[] { "1", "2", "3", "4", "5", "6" })
				o.PutInt(key, key == "3" ? World.HeroId(0) : 2100 + i);
			o.PutUtfString("7", "Applicant" + i);
			requests.AddSFSObject(o);
		}
		SFSObject list = World.Ok();
		list.PutSFSArray("1", requests);
		Assert.Null(World.Reply(Protocol.GetGuildRequestList, list));
		int members = GuildData.Instance.guildInfoData.memberNum;

		popup.AllRejectButtonClick();
		Assert.Equal(0, World.Sent(Protocol.RespondToGuildRequest).GetByte("2"));
		Assert.Null(World.Reply(Protocol.RespondToGuildRequest, World.Ok()));
		Assert.Equal(members, GuildData.Instance.guildInfoData.memberNum);
		Object.Destroy(root);
		Object.Destroy(row);
	}

	// GetMyGuildInfo as the guild screens ask it; rival: the matched guild ("3"), or null.
	internal static void Load(SFSObject rival)
	{
		bool loaded = false;
		GuildData.Instance.GetGuildInfo(() => loaded = true);
		World.Sent(Protocol.GetMyGuildInfo);
		SFSObject reply = World.Ok();
		reply.PutSFSObject("1", Info(77, 3, SampleAccount.UserId));
		reply.PutSFSArray("2", World.List(Member(SampleAccount.UserId, false), Member(2001, true), Member(2002, true)));
		if (rival != null)
			reply.PutSFSObject("3", rival);
		Assert.Null(World.Reply(Protocol.GetMyGuildInfo, reply));
		Assert.True(loaded);
	}

	[Fact]
	public void CreateTabChargesTheShippedCost()
	{
		World.Boot();
		GameObject root = new GameObject("Create");
		Screens.Add<UITexture>(root, "Icon", "Cost");
		Screens.Add<UIInput>(root, "Name");
		Screens.Add<UILabel>(root, "Cost/Cost");
		for (int i = 0; i < 20; i++)
		{
			Screens.Add<UITexture>(root, "ScrollBg/Scroll/Grid/" + i + "/Icon");
			Screens.Add<UISprite>(root, "ScrollBg/Scroll/Grid/" + i + "/Select");
		}
		Screens.Words(root);
		GuildCreateTab tab = root.AddComponent<GuildCreateTab>();
		tab.Init();
		tab.ShowWindow();
		int cost = int.Parse(root.transform.Find("Cost/Cost").GetComponent<UILabel>().text);
		Assert.InRange(cost, 1, 10000);
		root.transform.Find("Name").GetComponent<UIInput>().value = "Seals";

		GameObject refusal = Screens.Refusal();
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, cost - 1);
		tab.CreateButtonClick();
		Assert.True(refusal.activeSelf);
		Assert.DoesNotContain(Protocol.CreateGuild, World.Net.SentCommendList);
		GameDataManager.Instance.SetGoodsPoint(GoodsPointType.Shekel, cost);
		tab.CreateButtonClick();
		Assert.Equal("Seals", World.Sent(Protocol.CreateGuild).GetUtfString("1"));
		SFSObject made = World.Ok();
		made.PutInt("1", 77);
		made.PutInt("2", 0);
		Assert.Null(World.Reply(Protocol.CreateGuild, made));
		Assert.Equal(0, GameDataManager.Instance.userInfo.Shekel);
		World.Sent(Protocol.GetMyGuildInfo);
	}

	[Fact]
	public void GuildLoadsThenInfoChangeIsPushed()
	{
		World.Boot();
		Load(null);
		GuildData guild = GuildData.Instance;
		Assert.True(guild.hasGuild);
		Assert.True(guild.guildInfoData.isMaster);
		Assert.False(guild.isMatching);
		Assert.Equal(2, guild.CurrentAttendanceCount);
		Assert.False(guild.MineMemberData.onAttendance);

		GameObject attendance = new GameObject("AttendancePopup");
		Screens.Add<UILabel>(attendance, "Inner1/Label", "Inner2/Day");
		World.Child(attendance, "Inner2/RewardBtn/Mask");
		World.Child(attendance, "Inner3/AttendanceBtn/Mask");
		for (int i = 0; i < 15; i++)
		{
			if (i < 3)
			{
				Screens.RewardIcon(attendance, "Inner2/Reward" + i);
				Screens.Add<UITexture>(attendance, "Inner3/Reward" + i + "/Icon");
				Screens.Add<UISprite>(attendance, "Inner3/Reward" + i + "/Check");
				Screens.Add<UILabel>(attendance, "Inner3/Reward" + i + "/Label");
			}
			Screens.Add<UISprite>(attendance, "Inner3/Grid/" + i);
		}
		Screens.Words(attendance);
		GuildAttendancePopup popup = attendance.AddComponent<GuildAttendancePopup>();
		popup.Init();
		popup.ShowWindow();
		Assert.Equal("X80", attendance.transform.Find("Inner3/Reward0/Label").GetComponent<UILabel>().text);
		Assert.Equal("X240", attendance.transform.Find("Inner3/Reward2/Label").GetComponent<UILabel>().text);

		GameObject contribute = new GameObject("Contribute");
		for (int i = 0; i < 4; i++)
		{
			Screens.Add<UITexture>(contribute, "Grid/" + i + "/Icon/Icon");
			Screens.Add<UILabel>(contribute, "Grid/" + i + "/Name", "Grid/" + i + "/Stat", "Grid/" + i + "/UpgradeBtn/Point");
			World.Child(contribute, "Grid/" + i + "/UpgradeBtn/Mask");
		}
		Screens.Words(contribute);
		GuildContributeTab tab = contribute.AddComponent<GuildContributeTab>();
		tab.Init();
		tab.ShowWindow();
		World.Sent(Protocol.GetGuildBuffInfo);
		SFSObject buffs = World.Ok();
		buffs.PutIntArray("1", new[] { 2, 6, 11, 20 });
		Assert.Null(World.Reply(Protocol.GetGuildBuffInfo, buffs));
		Assert.EndsWith("4% > [AAFF00]6%[-]", contribute.transform.Find("Grid/0/Stat").GetComponent<UILabel>().text);
		Assert.Contains("300", contribute.transform.Find("Grid/0/UpgradeBtn/Point").GetComponent<UILabel>().text);
		Assert.Equal(string.Empty, contribute.transform.Find("Grid/3/UpgradeBtn/Point").GetComponent<UILabel>().text);

		SFSObject push = new SFSObject();
		push.PutSFSObject("1", Info(77, 4, 2001));
		Assert.Null(World.Reply(Protocol.ChangeGuildInfo, push));
		Assert.Equal(4, guild.guildInfoData.level);
		Assert.False(guild.guildInfoData.isMaster);
	}

	// A heart sent from a member's row leaves the player with the honor total the server answers.
	[Fact]
	public void HeartSentToAMemberLeavesTheServersHonorTotal()
	{
		World.Boot();
		Load(null);
		GameObject row = new GameObject("MemberRow");
		Screens.Add<UITexture>(row, "Icon/Texture");
		Screens.Add<UILabel>(row, "Name", "FightPoint/Label", "Donate/Label", "State/Label");
		Screens.Add<UISprite>(row, "State", "Master");
		World.Child(row, "BaseButton/Button_Send/Off");
		World.Child(row, "BaseButton/Button_Receive/Off");
		World.Child(row, "BaseButton/Button_Enroll");
		Screens.Words(row);
		GuildMemberHelper slot = row.AddComponent<GuildMemberHelper>();
		slot.RenewSlot(GuildData.Instance.GetGuildMeberList().Find(m => m.id == 2001), false);
		int start = BasisType.HONOR_UPATE_LIMIT_MAX.GetInt();
		GameKeyManager.Instance.SetHonorPoint(start);

		slot.SendButton();
		Assert.Equal(2001, World.Sent(Protocol.SendHeartToGuildMember).GetInt("1"));
		SFSObject sent = World.Ok();
		sent.PutInt("1", 2001);
		sent.PutInt("2", start + 1);
		Assert.Null(World.Reply(Protocol.SendHeartToGuildMember, sent));
		Assert.Equal(start + 1, GameKeyManager.Instance.GetHonorPoint());
		Object.Destroy(row);
	}

	// A next page the server refuses is not skipped: the next scroll asks for the same page again.
	[Fact]
	public void RankTabAsksARefusedPageAgain()
	{
		World.Boot();
		Screens.Spinner();
		GameObject refusal = Screens.Refusal();
		GameObject tab = new GameObject("RankTab");
		World.Child(tab, "ScrollBg/Scroll").AddComponent<UIScrollView>();
		GuildRankTab screen = tab.AddComponent<GuildRankTab>();
		screen.listViewRank = World.Child(tab, "List").AddComponent<CUIListView>();
		screen.Invalidate();
		Assert.Equal(0, World.Sent(Protocol.GetGuildRanking).GetInt("1"));
		SFSObject page = World.Ok();
		page.PutByte("2", 1);
		page.PutSFSArray("1", new SFSArray());
		Assert.Null(World.Reply(Protocol.GetGuildRanking, page));

		screen.NextPage();
		Assert.Equal(1, World.Sent(Protocol.GetGuildRanking).GetInt("1"));
		SFSObject refused = new SFSObject();
		refused.PutByte("0", 0);
		Assert.Null(World.Reply(Protocol.GetGuildRanking, refused));
		screen.NextPage();
		Assert.Equal(1, World.Sent(Protocol.GetGuildRanking).GetInt("1"));
		refusal.SetActive(false);
		Object.Destroy(tab);
	}
}
