/*
 * Drives an in-game chat panel that switches between a one-line mini view and a full tabbed view,
 * both fed from the shared ChattingManager lists. Init must run first to look up every child
 * widget by path. ChattingManager's renew event then calls Invalidate_Chat, which either appends
 * the newest entry to the full view or refreshes the mini line. Sending goes through SubmitInput,
 * which applies a local rate limit (CheckChatBan) before routing by tab. While the full view is
 * open, a coroutine pages through server notices on two labels that take turns sliding into view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI.Helper;
using UnityEngine;

public class ChatWindow : MonoBehaviour
{
	/// <summary>
	/// Indexed by the int value of ChatTab; Init overwrites every slot from BigChat/TabGrid/0..4.
	/// </summary>
	[SerializeField]
	private TabButtonHelper[] tabButton = new TabButtonHelper[5];

	private LocalizeHelper localHelper;

	/// <summary>
	/// Tab currently shown in the full view; it decides which list ResetChat loads, which types
	/// AddChatting accepts and how SubmitInput routes a message.
	/// </summary>
	private ChatTab tabType;

	/// <summary>
	/// True while the full view is open; Invalidate_Chat branches on it and the notice coroutine
	/// loops only while it holds.
	/// </summary>
	private bool OnBigChat;

	private GameObject bigChatObj;

	private GameObject miniChatObj;

	private UIInput chatInp;

	private UILabel channalLab;

	private UIInput wisperInput;

	private GameObject miniChatMessage;

	private UILabel miniChatLab;

	private UITexture miniEmoticonTex;

	private BoxCollider2D miniChatBC;

	/// <summary>
	/// Set once the notice request has succeeded, so later openings reuse chatNoti instead of
	/// asking the server again.
	/// </summary>
	private bool getNotice;

	private GameObject dragCameraObj;

	private UILabel townbuttonLab;

	private UIScrollView scrollview;

	public GameObject[] scrollItem;

	public UIGrid gird;

	private UIInput channalInput;

	private UISprite minichatNewSpr;

	private Animation minichatani;

	private int[] itemNames = new int[6]
	{
		84003,
		84052,
		84006,
		84117,
		84313,
		84555
	};

	private GameObject[] tabButtons = new GameObject[5];

	private UILabel[] noti = new UILabel[2];

	/// <summary>
	/// Seconds for one notice slide; each notice is held for ten times this, so 0.5 gives a 5
	/// second hold.
	/// </summary>
	private float cTime = 0.5f;

	private List<ChattingNotice> chatNoti;

	/// <summary>
	/// Index into chatNoti of the notice currently in view; wrapped back to 0 whenever it reaches
	/// the list size.
	/// </summary>
	private int ntIdx;

	/// <summary>
	/// True during a slide, so NextNoti cannot restart the coroutine mid-tween.
	/// </summary>
	private bool isChanging;

	private Coroutine coNoti;

	private bool isInit;

	private float tTime;

	/// <summary>
	/// Last entry drawn in the mini view, compared by reference so the mini line and its animation
	/// only replay when a new entry arrives.
	/// </summary>
	private ChatInfo before;

	private int sameMessageCount;

	private int streakMessageCount;

	private int maxMessageCount;

	/// <summary>
	/// Time of the last message CheckChatBan accepted; messages that trigger a ban do not update
	/// it.
	/// </summary>
	private DateTime? lastSendTime;

	private DateTime? streakTime;

	/// <summary>
	/// Sending is refused until this moment passes; set 10 seconds ahead when CheckChatBan trips.
	/// </summary>
	private DateTime? chatBanTime;

	private string lastSendMessage = string.Empty;

	/// <summary>
	/// Looks up every widget by hierarchy path, so renaming a child in the prefab breaks the lookup
	/// here; the full view starts hidden.
	/// </summary>
	public void Init()
	{
		Transform transform = base.transform;
		bigChatObj = transform.Find("BigChat").gameObject;
		miniChatObj = transform.Find("MiniChat").gameObject;
		for (int i = 0; i < 5; i++)
		{
			tabButton[i] = transform.Find($"BigChat/TabGrid/{i}").GetComponent<TabButtonHelper>();
		}
		chatInp = transform.Find("BigChat/Input").GetComponent<UIInput>();
		channalLab = transform.Find("BigChat/TabGrid/0/Label").GetComponent<UILabel>();
		wisperInput = transform.Find("BigChat/TabButtons/1").GetComponent<UIInput>();
		miniChatMessage = transform.Find("MiniChat/Mini/Pivot/Message").gameObject;
		miniChatLab = transform.Find("MiniChat/Mini/Pivot/Message/Label").GetComponent<UILabel>();
		miniEmoticonTex = transform.Find("MiniChat/Mini/Pivot/Message/Emoticon").GetComponent<UITexture>();
		miniChatBC = transform.Find("MiniChat/Mini/Pivot/Message/Back").GetComponent<BoxCollider2D>();
		miniChatDisable();
		dragCameraObj = transform.Find("DragCamera").gameObject;
		for (int j = 0; j < 5; j++)
		{
			tabButtons[j] = transform.Find($"BigChat/TabButtons/{j}").gameObject;
		}
		scrollview = transform.Find("BigChat/Scroll View").GetComponent<UIScrollView>();
		channalInput = transform.Find("BigChat/TabButtons/0").GetComponent<UIInput>();
		minichatNewSpr = transform.Find("MiniChat/Mini/Pivot/Button/New").GetComponent<UISprite>();
		minichatani = transform.Find("MiniChat/Mini/Pivot/Message").GetComponent<Animation>();
		// Replaces the field's initial array before filling both slots with the notice labels.
		noti = new UILabel[2];
		noti[0] = transform.Find("BigChat/TopAnchor/NotiWindow/Panel/0").GetComponent<UILabel>();
		noti[1] = transform.Find("BigChat/TopAnchor/NotiWindow/Panel/1").GetComponent<UILabel>();
		localHelper = GetComponent<LocalizeHelper>();
		bigChatObj.SetActive(value: false);
		NonCreateSingleton<ChattingManager>.Instance.InitBlock();
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps an inactive window off the event and
	/// stops repeated enables from adding duplicate handlers.
	/// </summary>
	private void OnEnable()
	{
		NonCreateSingleton<ChattingManager>.Instance.EventRenewChat += Invalidate_Chat;
	}

	private void OnDisable()
	{
		NonCreateSingleton<ChattingManager>.Instance.EventRenewChat -= Invalidate_Chat;
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Both branches read ChattingManager.allChatList[0] as the newest entry.
	/// </summary>
	public void Invalidate_Chat()
	{
		if (OnBigChat)
		{
			AddChatting();
		}
		else
		{
			Invalidate_Mini();
		}
	}

	/// <summary>
	/// Opens the full view on the given tab, lights only that tab's button and input row, reloads
	/// the tab's history and starts the notice cycle.
	/// </summary>
	public void ShowBigChat(ChatTab type)
	{
		NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f);
		// CloseEvent is handed to GameManager here; CloseBigChatButtonClick goes through BackUI
		// rather than calling it directly.
		NonCreateSingleton<GameManager>.Instance.AddUI((Action)CloseEvent);
		OnBigChat = true;
		tabType = type;
		for (int i = 0; i < 5; i++)
		{
			tabButton[i].Enable(i == (int)type);
			tabButtons[i].SetActive(i == (int)type);
		}
		localHelper.Localize();
		if (tabType == ChatTab.Wisper)
		{
			NonCreateSingleton<ChattingManager>.Instance.isNewWisper = false;
			// With no whisper target the input shows a prompt; otherwise the stored nickname is
			// prefilled.
			if (NonCreateSingleton<ChattingManager>.Instance.wisperNicName.Equals(string.Empty))
			{
				wisperInput.defaultText = localHelper.GetWord(0);
			}
			else
			{
				wisperInput.value = NonCreateSingleton<ChattingManager>.Instance.wisperNicName;
			}
		}
		chatInp.defaultText = localHelper.GetWord(1);
		Invalidate_Channal();
		bigChatObj.SetActive(OnBigChat);
		miniChatObj.SetActive(!OnBigChat);
		// The object has to be active before ResetChat and chatNotice, because Unity cannot start
		// a coroutine on an inactive GameObject.
		base.gameObject.SetActive(value: true);
		ResetChat();
		channalInput.defaultText = localHelper.GetWord(2);
		chatNotice();
	}

	/// <summary>
	/// Fetches notices once, then starts the display coroutine; any coroutine already running is
	/// stopped first so two never drive the labels.
	/// </summary>
	private void chatNotice()
	{
		if (!getNotice)
		{
			Protocol.GetNoticeAndEvent.Send(null, delegate(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					getNotice = true;
					chatNoti = new List<ChattingNotice>();
					// Array "1" holds timed events and array "2" holds plain messages; events are
					// added first, so they come first in the rotation.
					Sfs2X.Entities.Data.ISFSArray sFSArray = sfsObject.GetSFSArray("1");
					for (int j = 0; j < sFSArray.Count; j++)
					{
						Sfs2X.Entities.Data.ISFSObject sFSObject = sFSArray.GetSFSObject(j);
						ChattingNotice item = new ChattingNotice
						{
							isEvent = true,
							titleKey = sFSObject.GetInt("1"),
							title = sFSObject.GetUtfString("2"),
							descKey = sFSObject.GetInt("3"),
							desc = sFSObject.GetUtfString("4"),
							endDate = sFSObject.GetLong("5").ToDateTime(),
							value = sFSObject.GetInt("6")
						};
						chatNoti.Add(item);
					}
					sFSArray = sfsObject.GetSFSArray("2");
					for (int k = 0; k < sFSArray.Count; k++)
					{
						Sfs2X.Entities.Data.ISFSObject sFSObject2 = sFSArray.GetSFSObject(k);
						ChattingNotice item2 = new ChattingNotice
						{
							isEvent = false,
							messageKey = sFSObject2.GetInt("1"),
							message = sFSObject2.GetUtfString("2")
						};
						chatNoti.Add(item2);
					}
					if (coNoti != null)
					{
						StopCoroutine(coNoti);
					}
					coNoti = StartCoroutine(changeNoti(isFirst: true));
				}
			});
		}
		else
		{
			if (coNoti != null)
			{
				StopCoroutine(coNoti);
			}
			coNoti = StartCoroutine(changeNoti(isFirst: true));
		}
	}

	/// <summary>
	/// Jumps to the next notice on request, only when no slide is in progress and at least one
	/// notice exists.
	/// </summary>
	public void NextNoti()
	{
		if (!isChanging && chatNoti != null && chatNoti.Count >= 1)
		{
			if (coNoti != null)
			{
				StopCoroutine(coNoti);
			}
			coNoti = StartCoroutine(changeNoti());
		}
	}

	/// <summary>
	/// Drops expired events, then loops: slide both labels up, re-place them with the next pair,
	/// hold, repeat, until the full view closes.
	/// </summary>
	private IEnumerator changeNoti(bool isFirst = false)
	{
		chatNoti.RemoveAll((ChattingNotice x) => x.isEvent && x.endDate < NonCreateSingleton<GameKeyManager>.Instance.CurTime);
		// If everything has expired, both labels are blanked and the coroutine ends.
		if (chatNoti.Count < 1)
		{
			noti[0].text = string.Empty;
			noti[1].text = string.Empty;
			yield break;
		}
		if (ntIdx >= chatNoti.Count)
		{
			ntIdx = 0;
		}
		// The first pass shows the current pair without sliding, so a freshly opened window does
		// not start mid-animation.
		if (isFirst)
		{
			setNoti();
			tTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < tTime + cTime * 10f)
			{
				yield return null;
			}
		}
		while (OnBigChat)
		{
			isChanging = true;
			moveNoti();
			tTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < tTime + cTime)
			{
				yield return null;
			}
			setNoti();
			isChanging = false;
			tTime = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup < tTime + cTime * 10f)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Tweens both labels up 50 units and advances ntIdx with wrap-around. The tween starts from
	/// the current position, so setNoti must snap the labels back afterwards.
	/// </summary>
	private void moveNoti()
	{
		TweenPosition.Begin(noti[0].gameObject, cTime, noti[0].transform.localPosition + Vector3.up * 50f);
		TweenPosition.Begin(noti[1].gameObject, cTime, noti[1].transform.localPosition + Vector3.up * 50f);
		ntIdx++;
		if (ntIdx >= chatNoti.Count)
		{
			ntIdx = 0;
		}
	}

	/// <summary>
	/// Puts the label for ntIdx in view and the other 50 units below, both shifted 390 left,
	/// alternating by parity. With 3 notices and ntIdx 2, noti[0] shows notice 2 and noti[1] shows
	/// notice 0 via the wrap.
	/// </summary>
	private void setNoti()
	{
		noti[0].transform.localPosition = ((ntIdx % 2 == 0) ? Vector3.zero : (Vector3.down * 50f)) + Vector3.left * 390f;
		noti[1].transform.localPosition = ((ntIdx % 2 == 1) ? Vector3.zero : (Vector3.down * 50f)) + Vector3.left * 390f;
		if (ntIdx % 2 == 0)
		{
			noti[0].text = getNotiMsg(chatNoti[ntIdx]);
			noti[1].text = getNotiMsg(chatNoti[(ntIdx + 1 >= chatNoti.Count) ? 0 : (ntIdx + 1)]);
		}
		else
		{
			noti[1].text = getNotiMsg(chatNoti[ntIdx]);
			noti[0].text = getNotiMsg(chatNoti[(ntIdx + 1 >= chatNoti.Count) ? 0 : (ntIdx + 1)]);
		}
	}

	/// <summary>
	/// Builds the one-line text: events join a title and a description, each from a server key or
	/// raw text, then the bracketed markers are removed.
	/// </summary>
	private string getNotiMsg(ChattingNotice cn)
	{
		if (cn.isEvent)
		{
			string text = ((cn.titleKey < 0) ? $"{cn.title} " : $"{LocalizationData.Instance.GetServerKeyWord(cn.titleKey)} ");
			// The event value is scaled by 0.1 and truncated, so 25 becomes 2.
			text = ((cn.descKey >= 0) ? (text + string.Format(LocalizationData.Instance.GetServerKeyWord(cn.descKey), (int)((float)cn.value * 0.1f))) : (text + cn.desc));
			return text.Replace("(w)", string.Empty).Replace("(r)", string.Empty).Replace("(g)", string.Empty)
				.Replace("(b)", string.Empty)
				.Replace("(-)", string.Empty)
				.Replace("(n)", string.Empty);
		}
		// Plain messages use the server key only when it is positive; otherwise the raw text has
		// its markers stripped.
		if (cn.messageKey > 0)
		{
			return LocalizationData.Instance.GetServerKeyWord(cn.messageKey);
		}
		return cn.message.Replace("(w)", string.Empty).Replace("(r)", string.Empty).Replace("(g)", string.Empty)
			.Replace("(b)", string.Empty)
			.Replace("(-)", string.Empty)
			.Replace("(n)", string.Empty);
	}

	private void Invalidate_Channal()
	{
		channalLab.text = $"CH.{NonCreateSingleton<ChattingManager>.Instance.channel.ToString()}";
	}

	/// <summary>
	/// Sends nothing when the stripped input is empty or a ban is still running. The rate check
	/// runs after the ban check, so the message that trips a ban is still sent and only later ones
	/// are blocked.
	/// </summary>
	public void SubmitInput()
	{
		string text = NGUIText.StripSymbols(chatInp.value);
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		if (chatBanTime.HasValue)
		{
			TimeSpan timeSpan = chatBanTime.Value - NonCreateSingleton<GameKeyManager>.Instance.CurTime;
			// A ban whose end time is already in the past falls through and sending resumes.
			if (timeSpan.Ticks >= 0)
			{
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(string.Format(localHelper.GetWord(3), (int)timeSpan.TotalSeconds));
				return;
			}
		}
		CheckChatBan(text);
		if (tabType == ChatTab.Channel)
		{
			ChatInfo chatInfo = new ChatInfo(ChatType.Channel);
			chatInfo.isSelf = true;
			chatInfo.type = ChatType.Channel;
			chatInfo.nickname = GameDataManager.Instance.userInfo.NicName;
			chatInfo.text = text;
			chatInfo.leaderIdx = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.LeaderID).ID;
			// Channel messages are echoed locally through AddChatList before being sent to the
			// server.
			InputChat(chatInfo);
			chatInp.value = string.Empty;
			NonCreateSingleton<ChattingManager>.Instance.InputChat(chatInfo.text);
		}
		else if (tabType == ChatTab.Wisper)
		{
			// A whisper needs a target and cannot be addressed to yourself; either case shows a
			// popup and keeps the typed text.
			if (NonCreateSingleton<ChattingManager>.Instance.wisperNicName.Length < 1)
			{
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85180);
				return;
			}
			if (GameDataManager.Instance.userInfo.NicName == NonCreateSingleton<ChattingManager>.Instance.wisperNicName)
			{
				BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85281);
				return;
			}
			ChatInfo ci = new ChatInfo(ChatType.Channel);
			ci.isSelf = true;
			ci.type = ChatType.Wisper;
			ci.nickname = GameDataManager.Instance.userInfo.NicName;
			ci.text = text;
			ci.leaderIdx = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.LeaderID).ID;
			ci.wisper = NonCreateSingleton<ChattingManager>.Instance.wisperNicName;
			Sfs2X.Entities.Data.SFSObject sFSObject = Sfs2X.Entities.Data.SFSObject.NewInstance();
			sFSObject.PutUtfString("1", ci.wisper);
			sFSObject.PutUtfString("2", ci.text);
			// Key "3" carries the id from IsUserId only when it is nonzero.
			int value = NonCreateSingleton<ChattingManager>.Instance.IsUserId(ci.wisper);
			if (value != 0)
			{
				sFSObject.PutInt("3", value);
			}
			// The whisper is echoed only after the server confirms it, and the input is cleared
			// whether it succeeds or fails.
			Protocol.SendWisperChat.Send(sFSObject, delegate(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					InputChat(ci);
				}
				else
				{
					BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85282);
				}
				chatInp.value = string.Empty;
			});
		}
		else if (tabType == ChatTab.Guild)
		{
			// Without a guild nothing is sent; a localized line is added locally as your own
			// message instead.
			if (!GuildData.Instance.hasGuild)
			{
				ChatInfo info = new ChatInfo(ChatType.Channel);
				info.isSelf = true;
				info.type = ChatType.Guild;
				info.nickname = GameDataManager.Instance.userInfo.NicName;
				info.text = LocalizationData.Instance.GetWord(85102);
				info.leaderIdx = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.LeaderID).ID;
				InputChat(info);
				chatInp.value = string.Empty;
			}
			else
			{
				ChatInfo chatInfo2 = new ChatInfo(ChatType.Channel);
				chatInfo2.isSelf = true;
				chatInfo2.type = ChatType.Guild;
				chatInfo2.nickname = GameDataManager.Instance.userInfo.NicName;
				chatInfo2.text = text;
				chatInfo2.leaderIdx = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.LeaderID).ID;
				InputChat(chatInfo2);
				chatInp.value = string.Empty;
				NonCreateSingleton<ChattingManager>.Instance.InputGuildChat(chatInfo2.text);
			}
		}
		else if (tabType == ChatTab.Party)
		{
			// Outside a party only a local line is added, as in the guild case.
			if (!NonCreateSingleton<MultiManager>.Instance.IsInParty)
			{
				ChatInfo info2 = new ChatInfo(ChatType.Channel);
				info2.isSelf = true;
				info2.type = ChatType.Party;
				info2.nickname = GameDataManager.Instance.userInfo.NicName;
				info2.text = LocalizationData.Instance.GetWord(85077);
				info2.leaderIdx = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.LeaderID).ID;
				InputChat(info2);
				chatInp.value = string.Empty;
				return;
			}
			NonCreateSingleton<ChattingManager>.Instance.InputGuildChat(chatInp.value);
			chatInp.value = string.Empty;
		}
		else if (tabType == ChatTab.OpenWorld)
		{
			ChatInfo chatInfo4 = new ChatInfo(ChatType.Channel);
			chatInfo4.isSelf = true;
			chatInfo4.type = ChatType.OpenWorld;
			chatInfo4.nickname = GameDataManager.Instance.userInfo.NicName;
			chatInfo4.text = text;
			chatInfo4.leaderIdx = HeroDataHelper.Instance.GetHero(GameDataManager.Instance.userInfo.LeaderID).ID;
			InputChat(chatInfo4);
			chatInp.value = string.Empty;
			NonCreateSingleton<ChattingManager>.Instance.InputGuildChat(chatInfo4.text);
		}
		chatInp.defaultText = localHelper.GetWord(1);
	}

	/// <summary>
	/// Stores the whisper target; empty input leaves the previous target in place.
	/// </summary>
	public void NicNameSubmitInput()
	{
		string text = NGUIText.StripSymbols(wisperInput.value);
		if (!string.IsNullOrEmpty(text))
		{
			NonCreateSingleton<ChattingManager>.Instance.wisperNicName = text;
		}
	}

	public void InputChat(ChatInfo ci)
	{
		NonCreateSingleton<ChattingManager>.Instance.AddChatList(ci);
	}

	/// <summary>
	/// Appends the newest shared entry when its type matches the open tab, with Channel also taking
	/// System entries. The grid is trimmed by one oldest child once it exceeds 50, even when the
	/// entry is not shown.
	/// </summary>
	private void AddChatting()
	{
		if (gird.transform.childCount > 50)
		{
			NGUITools.Destroy(gird.transform.GetChild(0));
		}
		ChatInfo chatInfo = NonCreateSingleton<ChattingManager>.Instance.allChatList[0];
		if (tabType == ChatTab.Channel)
		{
			if (chatInfo.type == ChatType.Channel || chatInfo.type == ChatType.System)
			{
				AddChatPrefab(chatInfo);
			}
		}
		else if (tabType == ChatTab.Wisper)
		{
			if (chatInfo.type == ChatType.Wisper)
			{
				AddChatPrefab(chatInfo);
			}
		}
		else if (tabType == ChatTab.Guild)
		{
			if (chatInfo.type == ChatType.Guild)
			{
				AddChatPrefab(chatInfo);
			}
		}
		else if (tabType == ChatTab.Party)
		{
			if (chatInfo.type == ChatType.Party)
			{
				AddChatPrefab(chatInfo);
			}
		}
		else if (tabType == ChatTab.OpenWorld && chatInfo.type == ChatType.OpenWorld)
		{
			AddChatPrefab(chatInfo);
		}
		// Refreshes the new-whisper marker on tab button 2 after each entry.
		tabButton[2].Invalidate_New(NonCreateSingleton<ChattingManager>.Instance.isNewWisper);
		ScrollviewResetPosition();
	}

	/// <summary>
	/// Rebuilds the grid from the tab's list, walking from the last index down to 0, so with newest
	/// at index 0 the oldest row is added first and the newest lands at the end.
	/// </summary>
	public void ResetChat()
	{
		NGUITools.DestroyChildren(gird.transform);
		ChatInfo chatInfo = null;
		if (tabType == ChatTab.Channel)
		{
			for (int i = NonCreateSingleton<ChattingManager>.Instance.channelChatList.Count; i > 0; i--)
			{
				chatInfo = NonCreateSingleton<ChattingManager>.Instance.channelChatList[i - 1];
				AddChatPrefab(chatInfo);
			}
		}
		else if (tabType == ChatTab.Wisper)
		{
			for (int j = NonCreateSingleton<ChattingManager>.Instance.wisperChatList.Count; j > 0; j--)
			{
				chatInfo = NonCreateSingleton<ChattingManager>.Instance.wisperChatList[j - 1];
				AddChatPrefab(chatInfo);
			}
		}
		else if (tabType == ChatTab.Guild)
		{
			for (int k = NonCreateSingleton<ChattingManager>.Instance.guildChatList.Count; k > 0; k--)
			{
				chatInfo = NonCreateSingleton<ChattingManager>.Instance.guildChatList[k - 1];
				AddChatPrefab(chatInfo);
			}
		}
		else if (tabType == ChatTab.Party)
		{
			for (int l = NonCreateSingleton<ChattingManager>.Instance.partyChatList.Count; l > 0; l--)
			{
				chatInfo = NonCreateSingleton<ChattingManager>.Instance.partyChatList[l - 1];
				AddChatPrefab(chatInfo);
			}
		}
		else if (tabType == ChatTab.OpenWorld)
		{
			for (int m = NonCreateSingleton<ChattingManager>.Instance.openworldChatList.Count; m > 0; m--)
			{
				chatInfo = NonCreateSingleton<ChattingManager>.Instance.openworldChatList[m - 1];
				AddChatPrefab(chatInfo);
			}
		}
		ScrollviewResetPosition();
	}

	/// <summary>
	/// Picks one of four slot prefabs by sender (self or other) and by whether the text is an
	/// emoticon command; scrollItem must hold them in that order.
	/// </summary>
	private void AddChatPrefab(ChatInfo data)
	{
		if (data != null)
		{
			bool isEmo = IsEmoticon(data.text);
			if (data.isSelf)
			{
				if (!isEmo)
				{
					NGUITools.AddChild(gird.gameObject, scrollItem[0]).GetComponent<ChatSlotSelfHelper>().Invalidate(data);
					return;
				}
				NGUITools.AddChild(gird.gameObject, scrollItem[2]).GetComponent<ChatSlotSelfEmoticonHelper>().Invalidate(data);
			}
			else if (!isEmo)
			{
				NGUITools.AddChild(gird.gameObject, scrollItem[1]).GetComponent<ChatSlotHelper>().Invalidate(data);
			}
			else
			{
				NGUITools.AddChild(gird.gameObject, scrollItem[3]).GetComponent<ChatSlotEmoticonHelper>().Invalidate(data);
			}
		}
	}

	/// <summary>
	/// Defers the scroll reset until the grid has repositioned, so the view resets against the new
	/// row layout.
	/// </summary>
	private void ScrollviewResetPosition()
	{
		gird.repositionNow = true;
		gird.onReposition = scrollview.ResetPosition;
	}

	/// <summary>
	/// An emoticon is "/" followed by an integer from 0 to 19. "/7" passes, while "/20", "/" and
	/// "/x" fail because the range or the parse rejects them.
	/// </summary>
	private bool IsEmoticon(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}
		if (!text.StartsWith("/"))
		{
			return false;
		}
		int result = 0;
		bool flag = int.TryParse(text.Remove(0, 1), out result);
		if (flag && (result < 0 || result > 19))
		{
			flag = false;
		}
		return flag;
	}

	/// <summary>
	/// Switches to the mini view; it also closes whichever of the hero, pet or equipment detail
	/// screens is open, checked in that order with only the first found closed.
	/// </summary>
	public void ShowMiniChat()
	{
		OnBigChat = false;
		bigChatObj.SetActive(OnBigChat);
		miniChatObj.SetActive(!OnBigChat);
		base.gameObject.SetActive(value: true);
		Invalidate_Mini();
		// A sleeping MultiManager is sent status 0 when the mini view appears.
		if (NonCreateSingleton<MultiManager>.Instance.isSleep)
		{
			NonCreateSingleton<MultiManager>.Instance.SendStatus(0);
		}
		if (BaseUIManager<HeroDetailUIManager>.IsInstance)
		{
			BaseUIManager<HeroDetailUIManager>.Instance.DestroyUI();
		}
		else if (BaseUIManager<PetDetailUIManager>.IsInstance)
		{
			BaseUIManager<PetDetailUIManager>.Instance.DestroyUI();
		}
		else if (BaseUIManager<EquipDetailUIManager>.IsInstance)
		{
			BaseUIManager<EquipDetailUIManager>.Instance.DestroyUI();
		}
	}

	/// <summary>
	/// The new-whisper marker is refreshed on every call, but the line is redrawn only when the
	/// newest entry differs from the one drawn last.
	/// </summary>
	public void Invalidate_Mini()
	{
		minichatNewSpr.enabled = NonCreateSingleton<ChattingManager>.Instance.isNewWisper;
		int count = NonCreateSingleton<ChattingManager>.Instance.allChatList.Count;
		if (count > 0)
		{
			if (before == null || before != NonCreateSingleton<ChattingManager>.Instance.allChatList[0])
			{
				before = NonCreateSingleton<ChattingManager>.Instance.allChatList[0];
				SetMiniChat(before);
			}
		}
		else
		{
			miniChatLab.text = string.Empty;
		}
	}

	private void miniChatDisable()
	{
		miniChatBC.enabled = false;
	}

	/// <summary>
	/// Plays the pop animation and enables the line's collider only for the clip's length, through
	/// a delayed miniChatDisable.
	/// </summary>
	private void SetMiniChat(ChatInfo ci)
	{
		minichatani.Play("Chat");
		miniChatBC.enabled = true;
		Invoke("miniChatDisable", minichatani.clip.length);
		miniEmoticonTex.enabled = false;
		// An emoticon line resizes to fit its nickname prefix; text lines are clamped to 440 by
		// 20.
		if (IsEmoticon(ci.text))
		{
			miniChatLab.overflowMethod = UILabel.Overflow.ResizeFreely;
		}
		else
		{
			miniChatLab.overflowMethod = UILabel.Overflow.ClampContent;
			miniChatLab.SetDimensions(440, 20);
		}
		// Channel, whisper and guild entries can show an emoticon texture named "Emoticon" plus
		// the number after "/"; party and open-world entries always show raw text.
		if (ci.type == ChatType.Channel)
		{
			if (IsEmoticon(ci.text))
			{
				miniChatLab.text = $"{ci.nickname} :";
				miniEmoticonTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("itemicon.unity3d", $"Emoticon{ci.text.Remove(0, 1)}");
				miniEmoticonTex.enabled = true;
			}
			else
			{
				miniChatLab.text = $"{ci.nickname} : {ci.text}";
			}
		}
		else if (ci.type == ChatType.Wisper)
		{
			if (IsEmoticon(ci.text))
			{
				miniChatLab.text = $"[F361DC]{LocalizationData.Instance.GetWord(90110)} {ci.nickname} :";
				miniEmoticonTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("itemicon.unity3d", $"Emoticon{ci.text.Remove(0, 1)}");
				miniEmoticonTex.enabled = true;
			}
			else
			{
				miniChatLab.text = $"[F361DC]{LocalizationData.Instance.GetWord(90110)} {ci.nickname} : {ci.text}[-]";
			}
		}
		else if (ci.type == ChatType.Guild)
		{
			if (IsEmoticon(ci.text))
			{
				miniChatLab.text = $"[00B700]{ci.nickname} :";
				miniEmoticonTex.mainTexture = NonCreateSingleton<AssetBundleManager>.Instance.LoadAsset<Texture>("itemicon.unity3d", $"Emoticon{ci.text.Remove(0, 1)}");
				miniEmoticonTex.enabled = true;
			}
			else
			{
				miniChatLab.text = $"[00B700]{ci.nickname} : {ci.text}[-]";
			}
		}
		else if (ci.type == ChatType.Party)
		{
			miniChatLab.text = $"[00B700]{ci.nickname} : {ci.text}[-]";
		}
		else if (ci.type == ChatType.OpenWorld)
		{
			miniChatLab.text = $"[00B700]{ci.nickname} : {ci.text}[-]";
		}
		else if (ci.type == ChatType.Notice)
		{
			miniChatLab.text = $"[FFFFFF]{LocalizationData.Instance.GetWord(90106)} {ci.text}[-]";
		}
		else if (ci.type == ChatType.System)
		{
			// System entries of other subtypes leave the previous text on the label.
			if (ci.systemChatType == SystemChatType.None)
			{
				miniChatLab.text = ci.text;
			}
			else if (ci.systemChatType == SystemChatType.Item)
			{
				miniChatLab.text = ci.text;
			}
		}
	}

	public void SetActive(bool isActive)
	{
		dragCameraObj.SetActive(isActive);
	}

	/// <summary>
	/// The button passes its tab index as a string; int.Parse throws on anything non-numeric.
	/// </summary>
	public void TabButtonClick(string _index)
	{
		int index = int.Parse(_index);
		ShowBigChat(Constant.ToEnum<ChatTab>(index));
	}

	public void ExitPartButton()
	{
		if (!NonCreateSingleton<MultiManager>.Instance.IsInParty)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85077);
		}
		else
		{
			Protocol.PartyRoomOut.Send(null, ExitType.User);
		}
	}

	/// <summary>
	/// If the newest entry is an unread whisper, the full view opens on the whisper tab addressed
	/// to its sender; otherwise it reopens the last tab.
	/// </summary>
	public void MiniChatButtonClick()
	{
		if (NonCreateSingleton<ChattingManager>.Instance.allChatList.Count > 0 && NonCreateSingleton<ChattingManager>.Instance.allChatList[0] != null && NonCreateSingleton<ChattingManager>.Instance.isNewWisper && NonCreateSingleton<ChattingManager>.Instance.allChatList[0].type == ChatType.Wisper)
		{
			NonCreateSingleton<ChattingManager>.Instance.wisperNicName = NonCreateSingleton<ChattingManager>.Instance.allChatList[0].nickname;
			ShowBigChat(ChatTab.Wisper);
		}
		else
		{
			ShowBigChat(tabType);
		}
	}

	public void CloseBigChatButtonClick()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}

	/// <summary>
	/// Returns to the mini view and redraws it; the object stays active so the mini line keeps
	/// updating.
	/// </summary>
	private void CloseEvent()
	{
		OnBigChat = false;
		bigChatObj.SetActive(OnBigChat);
		miniChatObj.SetActive(!OnBigChat);
		base.gameObject.SetActive(value: true);
		Invalidate_Mini();
	}

	/// <summary>
	/// Records the current tab in ChattingManager before opening the emoticon picker.
	/// </summary>
	public void EmoticonButton()
	{
		NonCreateSingleton<ChattingManager>.Instance.chatTab = tabType;
		BaseUIManager<PopupUIManager>.Instance.emoticonWindow.ShowWindow();
	}

	/// <summary>
	/// Only channels 1 through 999 are requested; a parse failure or an out-of-range number shows
	/// the same popup.
	/// </summary>
	public void SubmitChannalButton()
	{
		int result;
		if (!int.TryParse(channalInput.value, out result))
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85134);
		}
		else if (result <= 0 || result >= 1000)
		{
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(85134);
		}
		else
		{
			Sfs2X.Entities.Data.SFSObject sFSObject = Sfs2X.Entities.Data.SFSObject.NewInstance();
			sFSObject.PutInt("1", result);
			Protocol.JoinChattingRoom.Send(sFSObject, delegate(bool isSuccess, Sfs2X.Entities.Data.SFSObject sfsObject, Protocol code, ReturnCode result2)
			{
				if (isSuccess)
				{
					NonCreateSingleton<ChattingManager>.Instance.isJoin = true;
					// The channel is taken from the reply, not the typed number; an optional key
					// "2" adds a notice entry before the join message.
					NonCreateSingleton<ChattingManager>.Instance.channel = sfsObject.GetInt("1");
					if (sfsObject.ContainsKey("2"))
					{
						ChatInfo chatInfo = new ChatInfo(ChatType.Channel);
						chatInfo.type = ChatType.Notice;
						chatInfo.text = sfsObject.GetUtfString("2");
						NonCreateSingleton<ChattingManager>.Instance.AddChatList(chatInfo);
					}
					ChatInfo chatInfo2 = new ChatInfo(ChatType.System);
					chatInfo2.text = string.Format(LocalizationData.Instance.GetWord(90126), NonCreateSingleton<ChattingManager>.Instance.channel);
					NonCreateSingleton<ChattingManager>.Instance.AddChatList(chatInfo2);
					Invalidate_Channal();
					channalInput.defaultText = localHelper.GetWord(2);
				}
			});
		}
	}

	public void HelpButtonClick()
	{
		BaseUIManager<PopupUIManager>.Instance.helpWindow.ShowPopup(73039);
	}

	/// <summary>
	/// Tracks three counters: repeats of the last accepted message, messages sent inside a 2 second
	/// window, and consecutive messages of 60 or more characters. If any reaches 4, chat is banned
	/// for 10 seconds. All three reset when more than 10 seconds have passed since the last
	/// accepted send.
	/// </summary>
	private void CheckChatBan(string message)
	{
		if (lastSendTime.HasValue && (NonCreateSingleton<GameKeyManager>.Instance.CurTime - lastSendTime).Value.TotalSeconds > 10.0)
		{
			sameMessageCount = 0;
			streakMessageCount = 0;
			maxMessageCount = 0;
		}
		if (lastSendMessage.Equals(message))
		{
			sameMessageCount++;
		}
		else
		{
			sameMessageCount = 0;
		}
		// The window opens on a message at or after streakTime, and later messages inside it count
		// up. Five sends within 2 seconds give 0, 1, 2, 3, 4, and the fifth triggers the ban.
		if (!streakTime.HasValue || NonCreateSingleton<GameKeyManager>.Instance.CurTime.Ticks >= streakTime.Value.Ticks)
		{
			streakMessageCount = 0;
		}
		else
		{
			streakMessageCount++;
		}
		if (streakMessageCount == 0)
		{
			streakTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime.AddSeconds(2.0);
		}
		// Both the previous accepted message and this one must be at least 60 characters to count.
		if (lastSendMessage.Length >= 60 && message.Length >= 60)
		{
			maxMessageCount++;
		}
		else
		{
			maxMessageCount = 0;
		}
		// A tripping message is not recorded as the last message, so the counters compare later
		// messages with the last accepted one.
		if (sameMessageCount >= 4 || streakMessageCount >= 4 || maxMessageCount >= 4)
		{
			chatBanTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime.AddSeconds(10.0);
		}
		else
		{
			lastSendMessage = message;
			lastSendTime = NonCreateSingleton<GameKeyManager>.Instance.CurTime;
		}
	}
}
