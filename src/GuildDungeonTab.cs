/*
 * Drives the guild dungeon tab: a remaining-time label, the guild's total score, the player's own
 * score row, a member score list and a reward button. Awake starts a 50 ms polling timer and
 * subscribes to the reactive canReward and canPlay flags in GuildData.guildDungeonInfo, so those
 * widgets follow the shared data without explicit redraws; AddTo ties each subscription to this
 * component. Invalidate runs the one-time Init, which finds the labels these callbacks write,
 * before it activates the object. It then fetches the dungeon info from the server, stores it in
 * GuildData and redraws the labels and the list.
 */
using System;
using Script.Data.Enum;
using Shared;
using Shared.Common;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UI.Helper;
using UniRx;
using UnityEngine;

public class GuildDungeonTab : MonoBehaviour
{
	public CUIListView listViewRank;

	private UILabel titleLab;
	private UILabel timeTitleLab;
	private UILabel timeLab;
	private UILabel scoreLab;
	private GameObject rewardBtnMask;

	private DungeonScoreHelper helper;
	private MemberScore myScore;
	private LocalizeHelper localHelper;

	/// <summary>
	/// Makes Init idempotent, because Invalidate calls it on every show.
	/// </summary>
	private bool isInit;

	public void Init()
	{
		if (isInit) {
			return;
		}
		isInit = true;

		listViewRank.OnUpdateItem = OnUpdateItem;
		listViewRank.OnGetItemCount = OnGetItemCount;

		Transform trans = transform;

		titleLab = trans.Find("Title/Label").GetComponent<UILabel>();
		timeTitleLab = trans.Find("Time/Title").GetComponent<UILabel>();
		timeLab = trans.Find("Time/Label").GetComponent<UILabel>();
		scoreLab = trans.Find("Score/Label").GetComponent<UILabel>();

		rewardBtnMask = trans.Find("RewardButton/Mask").gameObject;
		helper = trans.Find("DungeonScoreHelper").GetComponent<DungeonScoreHelper>();

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	private void Awake()
	{
		// Polls every 50 ms instead of reacting to a change, because the remaining time changes
		// with the clock rather than with data.
		UpdateTime();
		GuildData.Instance.guildDungeonInfo.canReward.Subscribe(UpdateRewardMask).AddTo(this);
		GuildData.Instance.guildDungeonInfo.canPlay.Subscribe(UpdateCalculate).AddTo(this);
	}

	public void Invalidate()
	{
		Init();

		gameObject.SetActive(true);
		if (GuildData.Instance.IsExitGuild()) {
			return;
		}
		// The notice for a member whose onAttendance is false does not stop the fetch below; the
		// tab still loads.
		if (!GuildData.Instance.MineMemberData.onAttendance) {
			BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow (localHelper.GetWord (3));
		}

		Protocol.GetGuildDungeonInfo.Send(null, (isSuccess, sfsObject, code, result) => {
			if (isSuccess) {
				GuildData.Instance.SetGuildDungeonInfo(sfsObject);
				// Invaildate redraws the totals and the own row first, and the list is rebuilt
				// afterwards, so OnGetItemCount sees the new scoreList.
				Invaildate();
				listViewRank.Init();
			}
		});
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	#region 

	public void OnUpdateItem(int index, GameObject go)
	{
		DungeonScoreHelper helper = go.GetComponent<DungeonScoreHelper>();
		// List rows pass false as the second argument, while the own-score row at the top passes
		// true.
		helper.Invalidate(GuildData.Instance.guildDungeonInfo.scoreList[index], false);
	}

	public int OnGetItemCount()
	{
		return GuildData.Instance.guildDungeonInfo.scoreList.Count;
	}

	#endregion

	private void UpdateTime()
	{
		Observable.Interval(TimeSpan.FromMilliseconds(50)).Subscribe(_ => {
			if (GuildData.Instance.guildDungeonInfo.canPlay.Value) {
				// The remaining time is endTime minus the current game time; for example, with 90
				// seconds left the 90-second TimeSpan is formatted by GetTimeSpanToString.
				timeLab.text = (GuildData.Instance.guildDungeonInfo.endTime - NonCreateSingleton<GameKeyManager>.Instance.CurTime).GetTimeSpanToString();
			}
			else {
				timeLab.text = string.Empty;
			}
		}).AddTo(this);
	}

	private void UpdateRewardMask(bool canReward)
	{
		// The mask covers the reward button whenever no reward can be claimed.
		rewardBtnMask.SetActive(!canReward);
	}

	private void UpdateCalculate(bool canPlay)
	{
		// Word 0 is used while the dungeon can be played and word 1 otherwise.
		timeTitleLab.text = (canPlay)? localHelper.GetWord(0): localHelper.GetWord(1);
	}

	private void Invaildate()
	{
		myScore = GuildData.Instance.GetMyScore(false);
		// The n0 format adds group separators and no decimals, so 1234567 reads "1,234,567" in a
		// culture that uses commas.
		scoreLab.text = string.Format("{0} {1:n0}", localHelper.GetWord(2), GuildData.Instance.guildDungeonInfo.totalScore.Value);

		helper.Invalidate(myScore, true);

		// The dungeon id is used directly as a localization key for the title.
		titleLab.text = LocalizationData.Instance.GetWord(GuildData.Instance.guildDungeonInfo.dungeonId.Value);
	}

	#region Buttons

	public void GuildRankingButton()
	{
		BaseUIManager<GuildUIManager>.Instance.guildWindow.guildDungeonRankPopup.ShowWindow(0);
	}

	public void RewardInfoButton()
	{
		BaseUIManager<GuildUIManager>.Instance.guildWindow.guildRewardPopup.ShowWindow();
	}

	public void GetRewardButton()
	{
		// This is a local guard: once a claim succeeds, canReward is false, and through the
		// subscription that also shows the button mask.
		if (!GuildData.Instance.guildDungeonInfo.canReward.Value) {
			return;
		}

		Protocol.GetGuildDungeonReward.Send(null, (isSuccess, sfsObject, code, result) => {
			if (isSuccess) {
				GuildData.Instance.guildDungeonInfo.canReward.Value = false;
				// A successful response may carry a game update under key "1"; it is applied with
				// Renew before the reward popup is shown.
				if (sfsObject.ContainsKey("1")) {
					GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
					gameUpdateData.Renew(false);
					gameUpdateData.ShowRewardPopup(false, -1);
				}
			}
		});
	}

	#endregion
}
