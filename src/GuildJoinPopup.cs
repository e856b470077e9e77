/*
 * Shows the pending guild join requests and lets the player toggle the guild's isFreeJoin setting
 * or answer every request at once. Init caches the label, hooks the list view's item and count
 * callbacks to joinMemberList and localizes, so it must run before ShowWindow. ShowWindow
 * activates the object and calls RenewWindow, which fetches the requests from the server. Each
 * successful reply path ends in Invalidate, which redraws the label and rebuilds the list view
 * from joinMemberList.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;

public class GuildJoinPopup : MonoBehaviour
{
	private UILabel typeLab;
	private List<GuildRequestUser> joinMemberList = new List<GuildRequestUser>();

	private LocalizeHelper localHelper;

	public CUIListView joinMemberListView;

	public void Init()
	{
		Transform transform = base.transform;
		this.typeLab = transform.Find("Inner1/Label").GetComponent<UILabel>();
		this.joinMemberListView.OnUpdateItem = new Action<int, GameObject>(this.OnUpdateJoinMember);
		this.joinMemberListView.OnGetItemCount = new Func<int>(this.OnGetJoinMemberCount);
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void ShowWindow()
	{
		base.gameObject.SetActive(true);
		this.RenewWindow();
	}

	public void HideWindow()
	{
		base.gameObject.SetActive(false);
	}

	public void RenewWindow()
	{
		// The reply holds an array under key "1", and each element's keys "1" to "7" fill one
		// GuildRequestUser in order. Nothing changes on failure, so the previous list stays on
		// screen.
		Protocol.GetGuildRequestList.Send(null, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				this.joinMemberList.Clear();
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
					this.joinMemberList.Add(guildRequestUser);
				}
				this.Invalidate();
			}
		});
	}

	private void Invalidate()
	{
		// Word 1 is shown while the guild allows free joining, and word 0 otherwise.
		this.typeLab.text = ((!GuildData.Instance.guildInfoData.isFreeJoin) ? this.localHelper.GetWord(0) : this.localHelper.GetWord(1));
		this.joinMemberListView.Init(true);
	}

	private void OnUpdateJoinMember(int index, GameObject go)
	{
		// The index comes from the list view, which is bounded by OnGetJoinMemberCount, so it
		// stays within joinMemberList.
		go.GetComponent<GuildJoinMemberHelper>().RenewSlot(this.joinMemberList[index]);
	}

	private int OnGetJoinMemberCount()
	{
		return this.joinMemberList.Count;
	}

	public void CloseButtonClick()
	{
		this.HideWindow();
	}

	public void TypeChangeButtonClick()
	{
		// This requests the opposite of the current setting: 1 while free joining is on and 2
		// while it is off. The notice is resent unchanged, and the local flag flips only after the
		// server confirms.
		byte b = (GuildData.Instance.guildInfoData.isFreeJoin) ? (byte)1 : (byte)2;
		SFSObject sFSObject = SFSObject.NewInstance();
		sFSObject.PutByte("1", b);
		sFSObject.PutUtfString("2", GuildData.Instance.guildInfoData.notice);
		Protocol.ManageGuild.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
		{
			if (isSuccess)
			{
				GuildData.Instance.guildInfoData.isFreeJoin = !GuildData.Instance.guildInfoData.isFreeJoin;
				this.Invalidate();
			}
		});
	}

	public void AllRejectButtonClick()
	{
		// One RespondToGuildRequest is sent per request with answer byte 0. Any successful reply
		// clears the whole local list and redraws the view.
		int count = this.joinMemberList.Count;
		for (int i = 0; i < count; i++)
		{
			SFSObject sFSObject = SFSObject.NewInstance();
			sFSObject.PutInt("1", this.joinMemberList[i].id);
			sFSObject.PutByte("2", 0);
			Protocol.RespondToGuildRequest.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					this.joinMemberList.Clear();
					this.Invalidate();
				}
				else
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
		}
	}

	public void AllAgreeButtonClick()
	{
		// This is the same loop as AllRejectButtonClick, but it sends answer byte 1 for each
		// request.
		int count = this.joinMemberList.Count;
		int j;
		for (j = 0; j < count; j++)
		{
			SFSObject sFSObject = SFSObject.NewInstance();
			sFSObject.PutInt("1", this.joinMemberList[j].id);
			sFSObject.PutByte("2", 1);
			Protocol.RespondToGuildRequest.Send(sFSObject, delegate(bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result)
			{
				if (isSuccess)
				{
					this.joinMemberList.Clear();
					this.Invalidate();
				}
				else
				{
					LocalizationData.Instance.GetSeverErrorToString(code, result);
				}
			});
		}
	}
}
