using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Xunit;

// Job 27: chat and the block list. A line goes out, another player's line and a whisper come in;
// once that player is blocked (the list saved, then read back as the chat window does) his lines
// are dropped.
public class ChatTests
{
	static SFSObject Line(int uid, string name, string text)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", uid);
		o.PutUtfString("2", name);
		o.PutUtfString("3", text);
		o.PutInt("4", 10001);
		o.PutByte("5", 0);
		o.PutInt("6", 20);
		return o;
	}

	[Fact]
	public void LinesFlowUntilTheSenderIsBlocked()
	{
		World.Boot();
		ChattingManager chat = ChattingManager.Instance;
		chat.ClearBlockUser();
		chat.InputChat("hello all");
		Assert.Equal("hello all", World.Sent(Protocol.SendChattingMessage).GetUtfString("1"));

		Assert.Null(World.Reply(Protocol.SendChattingMessage, Line(2001, "Rival", "hi there")));
		Assert.Equal("hi there", chat.channelChatList[0].text);
		Assert.Equal(2001, chat.IsUserId("Rival"));
		chat.isNewWisper = false;
		Assert.Null(World.Reply(Protocol.ReceiveWisperChat, Line(2002, "Friend", "psst")));
		Assert.Equal("psst", chat.wisperChatList[0].text);
		Assert.True(chat.isNewWisper);

		chat.AddBlockUser(new ChatBlock { userId = 2001, userName = "Rival" });
		chat.chatBlockDic = new Dictionary<int, ChatBlock>();
		chat.InitBlock();
		Assert.Equal("Rival", chat.chatBlockDic[2001].userName);
		Assert.Null(World.Reply(Protocol.SendChattingMessage, Line(2001, "Rival", "spam")));
		Assert.Equal("hi there", chat.channelChatList[0].text);
		chat.ClearBlockUser();
	}

	static SFSObject Obtained(int uid, string name, int item)
	{
		SFSObject o = new SFSObject();
		o.PutInt("1", uid);
		o.PutUtfString("2", name);
		o.PutInt("3", item);
		o.PutByte("4", 1);
		o.PutByte("5", 3);
		o.PutShort("6", 12);
		return o;
	}

	// Incoming lines pass the shipped bad-word list; another player's find becomes a system line
	// linking the item, unless system lines are switched off in the options.
	[Fact]
	public void BadWordsAreMaskedAndSystemLinesFollowTheOption()
	{
		World.Boot();
		ChattingManager chat = ChattingManager.Instance;
		Assert.Null(World.Reply(Protocol.SendChattingMessage, Line(2003, "Rude", "you fool")));
		Assert.Equal("you \u2661\u2661", chat.channelChatList[0].text);

		OptionManager.Instance.OnSystemMessage = true;
		Assert.Null(World.Reply(Protocol.ReceiveAlaramaMessage, Obtained(2004, "Lucky", 60001)));
		ChatInfo line = chat.townChatList[0];
		Assert.Equal("Lucky", line.nickname);
		Assert.Equal(60001, (int)chat.GetEquipLink(line.linkId).ID);
		Assert.Same(line, chat.channelChatList[0]);

		OptionManager.Instance.OnSystemMessage = false;
		Assert.Null(World.Reply(Protocol.ReceiveAlaramaMessage, Obtained(2005, "Quiet", 60001)));
		OptionManager.Instance.OnSystemMessage = true;
		Assert.Same(line, chat.townChatList[0]);
	}

	// A text notice from the server shows its text in the shared notice window.
	[Fact]
	public void ServerTextNoticeIsShown()
	{
		World.Boot();
		UILabel shown = Screens.Notice();
		SFSObject notice = World.Ok();
		notice.PutByte("1", 0);
		notice.PutUtfString("2", "Server maintenance at noon");
		Assert.Null(World.Reply(Protocol.NOTICE_MESSAGE, notice));
		Assert.Equal("Server maintenance at noon", shown.text);
	}

	// A tap on the notice strip before the notices have come in leaves the strip as it is.
	[Fact]
	public void NoticeTapBeforeTheNoticesArriveIsIgnored()
	{
		World.Boot();
		UnityEngine.GameObject root = new UnityEngine.GameObject("ChatWindow");
		root.SetActive(false);
		root.AddComponent<ChatWindow>().NextNoti();
	}

	// A chat row is reused for the next line; a party line from another player replaces the
	// channel line it showed before.
	[Fact]
	public void ReusedRowShowsAPartyLine()
	{
		World.Boot();
		GameObject row = new GameObject("Row");
		Screens.Add<UITexture>(row, "Icon");
		Screens.Add<UILabel>(row, "Label", "Message/Label", "Message/Time");
		Screens.Add<UISprite>(row, "Message", "Label/Sponser/0", "Label/Sponser/1", "Label/Sponser/2", "Label/Sponser/3", "Label/Sponser/4");
		ChatSlotHelper slot = row.AddComponent<ChatSlotHelper>();
		slot.Invalidate(new ChatInfo { type = ChatType.Channel, nickname = "Rival", text = "old line", leaderIdx = 10001, date = System.DateTime.Now });
		slot.Invalidate(new ChatInfo { type = ChatType.Party, nickname = "Mate", text = "party line", leaderIdx = 10001, date = System.DateTime.Now });
		Assert.Contains("party line", row.transform.Find("Message/Label").GetComponent<UILabel>().text);
	}
}
