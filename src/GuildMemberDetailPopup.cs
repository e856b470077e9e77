/*
 * Shows a guild member's profile (icon, guild and player name, up to three heroes, team buff and
 * PVP fight point) and the actions on that member: whisper, entering town with them, removing
 * them, and the ManageGuildMember action in DelegateButtonClick. Init caches every child widget
 * and must run before ShowWindow, which stores the VisitUserData and online flag and then redraws
 * through Invalidate. Invalidate also shows a mask over each of the four action buttons that the
 * current viewer may not use. The two ManageGuildMember actions ask for confirmation first and
 * send action byte 1 or 2.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using UnityEngine;

public class GuildMemberDetailPopup : MonoBehaviour
{
	private UITexture iconTex;

	private UILabel nameLab;

	private TeamBuffSlot teamBuffSlot;

	/// <summary>
	/// Indexed 0 to 2 to match the Seat/HeroSlot/0..2 children found in Init.
	/// </summary>
	private UnitIcon[] hero3Icon = new UnitIcon[3];

	private UILabel fightPointLab;

	private UILabel battleStyleLab;

	private UILabel elementLab;

	/// <summary>
	/// These are the masks under Buttons/0..3, and Invalidate decides which of them are shown.
	/// </summary>
	private GameObject[] maskObj = new GameObject[4];

	private LocalizeHelper localHelper;

	private VisitUserData data;

	private bool online;

	private bool isMine;

	public void Init()
	{
		Transform transform = base.transform;
		this.iconTex = transform.Find("UserInfo/Icon").GetComponent<UITexture>();
		this.nameLab = transform.Find("UserInfo/Label").GetComponent<UILabel>();
		this.teamBuffSlot = transform.Find("TeamBuff").GetComponent<TeamBuffSlot>();
		for (int i = 0; i < 3; i++)
		{
			this.hero3Icon[i] = transform.Find(string.Format("Seat/HeroSlot/{0}", i)).GetComponent<UnitIcon>();
		}
		this.fightPointLab = transform.Find("TeamBuff/FightPoint").GetComponent<UILabel>();
		this.battleStyleLab = transform.Find("TeamBuff/BattleStyle/Label").GetComponent<UILabel>();
		this.elementLab = transform.Find("TeamBuff/Element/Label").GetComponent<UILabel>();
		for (int j = 0; j < 4; j++)
		{
			this.maskObj[j] = transform.Find(string.Format("Buttons/{0}/Mask", j)).gameObject;
		}
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowWindow(VisitUserData data, bool online)
	{
		base.gameObject.SetActive(true);
		this.RenewWindow(data, online);
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(false);
	}

	public void RenewWindow(VisitUserData data, bool online)
	{
		this.data = data;
		this.online = online;
		// When viewing one's own profile, Invalidate masks every action button.
		this.isMine = (data.uid == GameDataManager.Instance.userInfo.ID);
		this.Invalidate();
	}

	private void Invalidate()
	{
		this.iconTex.ItemIcon(this.data.iconId);
		this.nameLab.text = string.Format("{0} {1}", this.data.GetGuildName(), this.data.GetName());
		this.teamBuffSlot.Invalidate(this.data.hero);
		// A null entry in data.hero hides that slot instead of showing an empty icon.
		for (int i = 0; i < 3; i++)
		{
			if (this.data.hero[i] != null)
			{
				this.hero3Icon[i].SetHeroIcon(this.data.hero[i]);
				this.hero3Icon[i].gameObject.SetActive(true);
			}
			else
			{
				this.hero3Icon[i].gameObject.SetActive(false);
			}
		}
		// The square-bracket codes are NGUI label colour tags, and [-] ends each colour.
		this.fightPointLab.text = string.Format("[FF7F00]PVP {0}:[-] [FFD400]{1}[-]", this.localHelper.GetWord(0), this.data.fightPoint);
		this.battleStyleLab.text = string.Format("{0}:", this.localHelper.GetWord(1));
		this.elementLab.text = string.Format("{0}:", this.localHelper.GetWord(2));
		// Buttons 2 and 3 are masked unless the viewer is guild master and is looking at someone
		// else.
		this.maskObj[2].SetActive(!GuildData.Instance.guildInfoData.isMaster || this.isMine);
		this.maskObj[3].SetActive(!GuildData.Instance.guildInfoData.isMaster || this.isMine);
		// Button 1 is masked when the uid is in MultiManager.MultiCharDatas, when the member is
		// offline, or when it is the viewer. Button 0 follows the same rule, but checks the chat
		// block list instead.
		this.maskObj[1].SetActive(NonCreateSingleton<MultiManager>.Instance.MultiCharDatas.ContainsKey(this.data.uid) || !this.online || this.isMine);
		this.maskObj[0].SetActive(NonCreateSingleton<ChattingManager>.Instance.chatBlockDic.ContainsKey(this.data.uid) || !this.online || this.isMine);
	}

	public void CloseButtonClick()
	{
		this.HideWindow();
	}

	public void OutButtonClick()
	{
		PopupData popupWord = LocalizationData.Instance.GetPopupWord(83091);
		string info = string.Format(popupWord.info, this.data.name);
		// Word 6, formatted with the kick limit from BasisType, is passed as the popup's extra
		// text.
		string unitList = string.Format(this.localHelper.GetWord(6), BasisType.GUILD_KICK_LIMIT_NUM.GetInt(-1));
		BasisPopupUIManager.Instance.selectWindow.ShowPopup(popupWord.title, info, popupWord.pivot, delegate(bool isYes)
		{
			if (isYes)
			{
				SFSObject sFSObject = SFSObject.NewInstance();
				sFSObject.PutInt("1", this.data.uid);
				sFSObject.PutByte("2", 1);
				Protocol.ManageGuildMember.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code2, ReturnCode result2)
				{
					if (isSuccess)
					{
						// On success, the local member count drops by one and the member tab loses
						// this uid before the guild window reopens on the Member tab.
						GuildData.Instance.guildInfoData.memberNum -= 1;
						BaseUIManager<GuildUIManager>.Instance.guildWindow.memberTab.RemoveMember(this.data.uid);
						BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Member);
						this.HideWindow();
					}
					else
					{
						LocalizationData.Instance.GetSeverErrorToString(code2, result2);
					}
				});
			}
		}, 0, false, unitList);
	}

	public void DelegateButtonClick()
	{
		PopupData popupWord = LocalizationData.Instance.GetPopupWord(83090);
		string info = string.Format(popupWord.info, this.data.name);
		BasisPopupUIManager.Instance.selectWindow.ShowPopup(popupWord.title, info, popupWord.pivot, delegate(bool isYes)
		{
			if (isYes)
			{
				SFSObject sFSObject = SFSObject.NewInstance();
				sFSObject.PutInt("1", this.data.uid);
				// This sends action byte 2, where OutButtonClick sends 1. No local data changes;
				// the Member tab is simply reshown.
				sFSObject.PutByte("2", 2);
				Protocol.ManageGuildMember.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code2, ReturnCode result2)
				{
					if (isSuccess)
					{
						BaseUIManager<GuildUIManager>.Instance.guildWindow.ShowWindow(GuildTab.Member);
						this.HideWindow();
					}
					else
					{
						LocalizationData.Instance.GetSeverErrorToString(code2, result2);
					}
				});
			}
		}, 0, false, string.Empty);
	}

	public void WhisperButtonClick()
	{
		NonCreateSingleton<ChattingManager>.Instance.wisperNicName = this.data.name;
		NonCreateSingleton<ChattingManager>.Instance.AddNicName(this.data.name, this.data.uid);
		// The visit UI is destroyed before the big chat opens on the whisper tab addressed to this
		// member.
		BaseUIManager<VisitUIManager>.Instance.DestroyUI();
		BaseUIManager<ChatUIManager>.Instance.chatWindow.ShowBigChat(ChatTab.Wisper);
	}

	public void GoButtonClick()
	{
		string text = string.Format(this.localHelper.GetWord(5), this.data.name);
		BasisPopupUIManager.Instance.choiceWindow.ShowPopup(text, delegate(bool isYes)
		{
			if (isYes)
			{
				SFSObject sFSObject = SFSObject.NewInstance();
				sFSObject.PutInt("1", this.data.uid);
				// The payload is the target uid plus the viewer's leader id cast to int. The same
				// object is handed to ServerChangeHandler and then sent straight away.
				sFSObject.PutInt("2", (int)GameDataManager.Instance.userInfo.LeaderID);
				ServerChangeHandler.SetServerChangeFunc(new ServerChangeHandler.ServerChangeDelegate(Protocol.EnterTownRoomWithFriend.Send), sFSObject, false);
				Protocol.EnterTownRoomWithFriend.Send(sFSObject, 0);
			}
		});
	}
}
