/*
 * Drives the guild management screen: the join-request list, the isFreeJoin toggle and editing of
 * the guild notice. Awake caches the child widgets, localizes and wires the request list view to
 * GuildRequestUserList, and Init forces that setup when Unity has not yet run Awake, then hides
 * the window. ShowWindow fetches pending requests from the server. isFreeJoin mirrors GuildData's
 * flag and is sent back through ManageGuild together with the notice whenever either one changes.
 * Notice text typed through AndroidKeyboard arrives via callbacks registered in
 * ClickInputForAndroid and removed in TextCompleted.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class GuildManageWindow : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so that Init can tell whether setup already ran, because Unity calls Awake only
	/// once the object is first active.
	/// </summary>
	private bool awake;

	private LocalizeHelper localHelper;

	private List<GuildRequestUser> GuildRequestUserList = new List<GuildRequestUser>();

	public CUIListView listViewGuildRequest;

	/// <summary>
	/// This is the local copy of the free-join flag. SetJoinState and JoinStateButtonClick write
	/// it, and it decides the option byte sent with ManageGuild.
	/// </summary>
	private bool isFreeJoin = true;

	private UISprite arrowSpr;

	private UILabel joinStateLab;

	private UIInput inputInp;

	private UILabel inputLab;

	private UIButton inputBtnForAndroid;

	private bool isUpdateGuildMember;

	private void Awake()
	{
		this.awake = true;
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
		this.Awake_Manage();
	}

	public void Init()
	{
		// Awake can still be pending if the object started inactive, and the widgets used by
		// SetJoinState would be null without it.
		if (!this.awake)
		{
			this.Awake();
		}
		this.HideWindow();
	}

	public void ShowWindow()
	{
		base.gameObject.SetActive(true);
		// When IsExitGuild reports true, the window stays visible but nothing is requested.
		if (GuildData.Instance.IsExitGuild())
		{
			return;
		}
		Protocol.GetGuildRequestList.Send(null, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				// The flag is re-read from GuildData on each successful fetch, replacing any local
				// value.
				this.isFreeJoin = GuildData.Instance.guildInfoData.isFreeJoin;
				this.SetJoinState(this.isFreeJoin);
				this.GuildRequestUserList.Clear();
				ISFSArray sFSArray = sfsObject.GetSFSArray("1");
				for (int i = 0; i < sFSArray.Count; i++)
				{
					ISFSObject sFSObject = sFSArray.GetSFSObject(i);
					GuildRequestUser guildRequestUser = new GuildRequestUser();
					guildRequestUser.id = sFSObject.GetInt("1");
					guildRequestUser.userId = sFSObject.GetInt("2");
					guildRequestUser.leaderHeroId = sFSObject.GetInt("3");
					guildRequestUser.titleId = sFSObject.GetInt("4");
					guildRequestUser.level = sFSObject.GetInt("5");
					guildRequestUser.point = sFSObject.GetInt("6");
					guildRequestUser.name = sFSObject.GetUtfString("7");
					this.GuildRequestUserList.Add(guildRequestUser);
					guildRequestUser.Log();
				}
				this.listViewGuildRequest.Init(true);
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(false);
	}

	public void SetGuildRequestList(List<GuildRequestUser> data)
	{
		this.GuildRequestUserList = data;
		base.gameObject.SetActive(true);
		this.listViewGuildRequest.Init(true);
		this.isFreeJoin = false;
		this.isFreeJoin = true;
		this.SetJoinState(this.isFreeJoin);
	}

	public void RespondToGuildRequest(int id)
	{
		int count = this.GuildRequestUserList.Count;
		int i = 0;
		while (i < count)
		{
			if (this.GuildRequestUserList[i].id == id)
			{
				this.GuildRequestUserList.RemoveAt(i);
				break;
			}
			i++;
		}
		// After the first entry with a matching id is removed (nothing is removed if none
		// matches), a remaining count below 6 triggers a full Init of the list view; otherwise
		// only Refresh runs. For example, going from 7 requests to 6 refreshes, while going from 6
		// to 5 rebuilds.
		if (this.OnGetItemCount() < 6)
		{
			this.listViewGuildRequest.Init(true);
		}
		else
		{
			this.listViewGuildRequest.Refresh();
		}
	}

	private void Awake_Manage()
	{
		this.arrowSpr = base.transform.Find("Back_Manage/JoinState/arrow").GetComponent<UISprite>();
		this.joinStateLab = base.transform.Find("Back_Manage/JoinState/name").GetComponent<UILabel>();
		this.inputInp = base.transform.Find("Back_Manage/Notice/Input").GetComponent<UIInput>();
		this.inputLab = base.transform.Find("Back_Manage/Notice/Input/Label").GetComponent<UILabel>();
		this.inputBtnForAndroid = base.transform.Find("Back_Manage/Notice/InputAndroid").GetComponent<UIButton>();
		// The input's own collider is turned off and the Android button is shown, so taps reach
		// ClickInputForAndroid instead of the UIInput.
		this.inputInp.GetComponent<BoxCollider2D>().enabled = false;
		this.inputBtnForAndroid.gameObject.SetActive(true);
		this.SetJoinState(this.isFreeJoin);
		this.listViewGuildRequest.OnUpdateItem = new Action<int, GameObject>(this.OnUpdateItem);
		this.listViewGuildRequest.OnGetItemCount = new Func<int>(this.OnGetItemCount);
	}

	private void TextChanged(string str)
	{
		this.inputInp.value = str;
	}

	/// <summary>
	/// Keeps the typed text in the field when submitted (clears it when cancelled) and clears both
	/// keyboard callbacks so later keyboard events no longer reach this window.
	/// </summary>
	private void TextCompleted(string result)
	{
		this.inputInp.isSelected = false;
		if (!result.Equals("submit"))
			this.inputInp.value = string.Empty;
		AndroidKeyboard.delegateTextChanged = null;
		AndroidKeyboard.delegateTextCompleted = null;
	}

	private void SetJoinState(bool state)
	{
		this.isFreeJoin = state;
		// Free join flips the arrow vertically and shows word 1, while the other state shows no
		// flip and word 0.
		if (this.isFreeJoin)
		{
			this.arrowSpr.flip = UIBasicSprite.Flip.Vertically;
			this.joinStateLab.text = this.localHelper.GetWord(1);
		}
		else
		{
			this.arrowSpr.flip = UIBasicSprite.Flip.Nothing;
			this.joinStateLab.text = this.localHelper.GetWord(0);
		}
	}

	public void OnUpdateItem(int index, GameObject go)
	{
		GuildJoinMemberHelper component = go.GetComponent<GuildJoinMemberHelper>();
	}

	public int OnGetItemCount()
	{
		return this.GuildRequestUserList.Count;
	}

	public void CloseButtonClick()
	{
		this.HideWindow();
		// Closing hides this window and then shows the guild battle window.
		BaseUIManager<GuildUIManager>.Instance.guildBattleWindow.ShowWindow();
	}

	public void HelpButtonClick()
	{
	}

	public void JoinStateButtonClick()
	{
		// The option byte is 1 when free joining is being turned off and 2 when it is being turned
		// on, and the notice is resent unchanged. The local flag is flipped before sending and is
		// copied to GuildData only on success.
		byte option = 2;
		if (this.isFreeJoin)
		{
			option = 1;
		}
		this.isFreeJoin = !this.isFreeJoin;
		SFSObject sFSObject = SFSObject.NewInstance();
		sFSObject.PutByte("1", option);
		sFSObject.PutUtfString("2", GuildData.Instance.guildInfoData.notice);
		Protocol.ManageGuild.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				GuildData.Instance.guildInfoData.isFreeJoin = this.isFreeJoin;
				this.SetJoinState(this.isFreeJoin);
			}
			else
			{
				LocalizationData.Instance.GetSeverErrorToString(code, result);
			}
		});
	}

	private void SetGuildOptionComplete()
	{
		this.SetJoinState(!this.isFreeJoin);
	}

	public void NoticeChangeButtonClick()
	{
		this.inputInp.isSelected = false;
		// Length is measured in Encoding.Default bytes, not characters, so anything from 2 to 22
		// bytes passes. A single one-byte character, or text over 22 bytes, shows message 83101
		// instead. Characters that encode to several bytes use up more of the limit.
		int byteCount = System.Text.Encoding.Default.GetBytes(this.inputInp.value).Length;
		if (byteCount < 2 || byteCount > 22)
		{
			BasisPopupUIManager.Instance.ShowMessagePopup(83101);
		}
		else
		{
			// Unlike JoinStateButtonClick, this picks the byte that matches the current state (2
			// for free join, 1 otherwise), so only the notice changes.
			byte option = 1;
			if (this.isFreeJoin)
			{
				option = 2;
			}
			SFSObject sFSObject = SFSObject.NewInstance();
			sFSObject.PutByte("1", option);
			sFSObject.PutUtfString("2", this.inputInp.value);
			Protocol.ManageGuild.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					this.SetGuildNotice();
					BasisPopupUIManager.Instance.ShowMessagePopup(83089);
				}
				else
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
		}
	}

	private void SetGuildNotice()
	{
		// The battle window must receive the text before the field is cleared; in the other order
		// it would get an empty string.
		BaseUIManager<GuildUIManager>.Instance.guildBattleWindow.ChangeGuildNotice(this.inputInp.value);
		this.inputInp.value = string.Empty;
	}

	public void ClickInputForAndroid()
	{
		// Both callbacks are registered before the keyboard opens, and TextCompleted removes them
		// again.
		AndroidKeyboard.delegateTextChanged = new AndroidKeyboard.DelegateTextChanged(this.TextChanged);
		AndroidKeyboard.delegateTextCompleted = new AndroidKeyboard.DelegateTextCompleted(this.TextCompleted);
		NonCreateSingleton<AndroidKeyboard>.Instance.Open(0, 0);
	}
}
