/*
 * Shows the previous season's ranking for one ranking type: the player's own rank, score and
 * reward, the first-place entry in a separate top panel, and every other entry in a scrolling
 * list. Init must run first, because it looks up each child widget and binds the list callbacks.
 * ShowWindow activates the popup and calls RenewWindow, which stores the caller's rank data and
 * requests the ranking from the server. Only when that reply succeeds is the list rebuilt, sorted
 * and drawn through Invalidate. The sorted rankingList is shared by the top panel, which uses
 * entry 0, and the list view, which uses the rest; ReceiveButtonClick claims the season reward and
 * reports it to the ranking board window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Requests;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Logging;
using Sfs2X.Util;


using Script.Data.Enum;

public class RankingFamePopup : MonoBehaviour
{
	#region UI Variable
	public CUIListView rankingListView;
	private UILabel titleLab;
	#region MyRank
	private UISprite myRankSpr;
	private UILabel myRankLab;
	private UITexture myProfileTex;
	private UILabel myNameLab;
	private UILabel myPointLab;
	private UI.Helper.RewardIconHelper rewardIcon;

	private GameObject receiveBtnMaskObj;
	#endregion

	#region TopRank
	private RankingFameHelper topRanker;
	private UILabel topTitleLab;
	private UILabel topMentLab1;
	private UILabel topMentLab2;
	#endregion

	#region Localize
	private LocalizeHelper localHelper;
	#endregion
	#endregion

	#region Public Variable
	/// <summary>
	/// One ranking entry built from a server object whose fields sit under keys "1" to "6"; rank is
	/// read as a byte, so it holds 0 to 255.
	/// </summary>
	public class BeforeRankInfo
	{
		public byte rank { get; set; }
		public string name { get; set; }
		public int titleId { get; set; }
		public int level { get; set; }
		public int leaderHeroId { get; set; }
		public int point { get; set; }

		public BeforeRankInfo(ISFSObject obj)
		{
			this.rank = obj.GetByte("1");
			this.name = obj.GetUtfString("2");
			this.titleId = obj.GetInt("3");
			this.level = obj.GetInt("4");
			this.leaderHeroId = obj.GetInt("5");
			this.point = obj.GetInt("6");
		}
	}
	#endregion

	#region Setting Variable

	/// <summary>
	/// Filled only by a successful ranking reply and kept in ascending rank order; entry 0 goes to
	/// the top panel and the rest to the list.
	/// </summary>
	private List<BeforeRankInfo> rankingList = new List<BeforeRankInfo>();

	private RankingBoardWindow.RankingType curType;
	private int curSeason;
	private long myRank = 0;
	private double myScore = 0;
	private bool haveReward = false;
	#endregion

	#region Init
	public void Init()
	{
		Transform t = transform;
		this.titleLab = t.Find("Bg/Window/Label").GetComponent<UILabel>();
		#region MyRank
		this.myRankSpr = t.Find("MyRank/Rank/Icon").GetComponent<UISprite>();
		this.myRankLab = t.Find("MyRank/Rank/Label").GetComponent<UILabel>();
		this.myProfileTex = t.Find("MyRank/Profile").GetComponent<UITexture>();
		this.myNameLab = t.Find("MyRank/Name").GetComponent<UILabel>();
		this.myPointLab = t.Find("MyRank/Value").GetComponent<UILabel>();
		this.rewardIcon = t.Find("MyRank/Reward").GetComponent<UI.Helper.RewardIconHelper>();
		this.receiveBtnMaskObj = t.Find("MyRank/ReceiveBtn/Mask").gameObject;
		#endregion

		#region TopRank
		this.topRanker = t.Find("TopRank/Slot").GetComponent<RankingFameHelper>();
		this.topTitleLab = t.Find("TopRank/Desc/Name").GetComponent<UILabel>();
		this.topMentLab1 = t.Find("TopRank/Desc/Ment1").GetComponent<UILabel>();
		this.topMentLab2 = t.Find("TopRank/Desc/Ment2").GetComponent<UILabel>();
		#endregion

		// The list view pulls its rows through these callbacks, so they must be bound before
		// rankingListView.Init runs in Invalidate.
		this.rankingListView.OnUpdateItem = OnUpdateRank;
		this.rankingListView.OnGetItemCount = OnGetRankCount;

		#region Localize
		this.localHelper = GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
		#endregion
	}
	#endregion

	#region Open/Close
	public void ShowWindow(RankingBoardWindow.RankingType rt, int season, long myRank, double myScore, bool haveReward)
	{
		// HideWindow is handed to GameManager.AddUI before the popup is shown; the close button
		// goes back through GameManager.BackUI.
		NonCreateSingleton<GameManager>.Instance.AddUI(HideWindow, false);

		this.gameObject.SetActive(true);
		this.RenewWindow(rt, season, myRank, myScore, haveReward);
	}

	public void HideWindow()
	{
		this.gameObject.SetActive(false);
	}
	#endregion

	#region Renew
	public void RenewWindow(RankingBoardWindow.RankingType rt, int season, long myRank, double myScore, bool haveReward)
	{
		// These are stored before the request so the callback's Invalidate draws the caller's
		// values; if the request fails, they change but the screen and rankingList keep the
		// earlier data.
		this.curType = rt;
		this.curSeason = season;
		this.myRank = myRank;
		this.myScore = myScore;
		this.haveReward = haveReward;

		ISFSObject obj = SFSObject.NewInstance();
		// The server's type byte is the enum value plus one, so an enum value of 0 is sent as 1.
		byte type = (byte)((int)curType + 1);
		obj.PutByte("1", type);
		Protocol.GetBeforeSeasonRanking.Send(obj, (isSuccess, sfsObject, code, result) =>
		{
			if (isSuccess)
			{
				// Cleared only on success, so a failed reply leaves the previous ranking in place.
				this.rankingList.Clear();
				BeforeRankInfo info;
				ISFSArray curArray = sfsObject.GetSFSArray("1");
				for (int index = 0; index < curArray.Count; ++index)
				{
					ISFSObject item = curArray.GetSFSObject(index);
					info = new BeforeRankInfo(item);
					this.rankingList.Add(info);
				}
				// Sorts by rank, lowest first; equal ranks compare as 0, and List.Sort is not
				// stable, so entries with the same rank may swap places.
				this.rankingList.Sort(BeforeRankComparer.instance);

				this.Invalidate();
			}
		});
	}

	private void Invalidate()
	{
		this.titleLab.text = string.Format("{0} - {1}", this.localHelper.GetWord(0), LocalizationData.Instance.GetWord(RankingBoardUIManager.SCORE_TITLE_LOCALIZE_INDEX[(int)curType]));
		Invalidate_MyRank();
		Invalidate_TopRank();
		// Init(true) makes the list view ask OnGetRankCount again and redraw its rows.
		this.rankingListView.Init(true);
	}

	private void Invalidate_MyRank()
	{
		// With no reward to claim, the receive button is masked and the reward icon is hidden.
		this.receiveBtnMaskObj.SetActive(!haveReward);
		this.rewardIcon.gameObject.SetActive(haveReward);

		this.myRank.SetRank(this.myRankSpr, this.myRankLab);
		this.myProfileTex.ItemIcon(GameDataManager.Instance.userInfo.LeaderHeroID);
		this.myNameLab.text = string.Format("Lv.{0} {1}", GameDataManager.Instance.userInfo.Level, GameDataManager.Instance.userInfo.NicName);
		this.myPointLab.text = (this.myScore == 0) ? LocalizationData.Instance.GetWord(90255) : BaseUIManager<RankingBoardUIManager>.Instance.ToStringFromScore(this.curType, this.myScore);

		// Picks the first SeasonRank reward whose bracket holds myRank and shows only its first
		// reward item. Equal conditions mean one exact rank; otherwise the range is inclusive, so
		// rank 5 matches conditions 4 and 10. If nothing matches, the icon stays visible with its
		// previous content.
		if (haveReward)
		{
			List<Reward> list = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.SeasonRank);
			for (int index = 0; index < list.Count; ++index)
			{
				Reward reward = list[index];
				if (reward.condition1 == reward.condition2)
				{
					if (this.myRank == reward.condition1)
					{
						this.rewardIcon.Invalidate(reward.rewardData[0], 0);
						break;
					}
				}
				else if (this.myRank >= reward.condition1 && this.myRank <= reward.condition2)
				{
					this.rewardIcon.Invalidate(reward.rewardData[0], 0);
					break;
				}
			}
		}
	}

	private void Invalidate_TopRank()
	{
		// With an empty ranking, the top panel's slot is hidden and its texts are blanked.
		if (this.rankingList.Count > 0)
		{
			this.topRanker.gameObject.SetActive(true);
			BeforeRankInfo info = this.rankingList[0];
			this.topRanker.RenewHelper(info, this.curType);

			this.topTitleLab.text = string.Format(LocalizationData.Instance.GetString(RankingBoardUIManager.SCORE_TOP_TITLE_LOCALIZE_INDEX[(int)this.curType]), this.curSeason);
			this.topMentLab1.text = LocalizationData.Instance.GetString(RankingBoardUIManager.SCORE_TOP_INFO_LOCALIZE_INDEX[(int)this.curType]);
			// For Online the point is split into parts of 1440, 60 and 1 (days, hours and minutes
			// when it counts minutes), so 1505 gives 1, 1 and 5.
			if (this.curType == RankingBoardWindow.RankingType.Online)
			{
				this.topMentLab2.text = string.Format(LocalizationData.Instance.GetString(RankingBoardUIManager.SCORE_TOP_INFO2_LOCALIZE_INDEX[(int)this.curType]), info.name, info.point / 1440, (info.point % 1440) / 60, info.point % 60);
			}
			else
			{
				this.topMentLab2.text = string.Format(LocalizationData.Instance.GetString(RankingBoardUIManager.SCORE_TOP_INFO2_LOCALIZE_INDEX[(int)this.curType]), info.name, info.point);
			}
		}
		else
		{
			this.topRanker.gameObject.SetActive(false);
			this.topTitleLab.text = string.Empty;
			this.topMentLab1.text = string.Empty;
			this.topMentLab2.text = string.Empty;
		}
	}

	/// <summary>
	/// Row indexes are offset by one because entry 0 sits in the top panel, so list row 0 shows the
	/// second entry.
	/// </summary>
	private void OnUpdateRank(int index, GameObject go)
	{
		RankingFameHelper helper = go.GetComponent<RankingFameHelper>();
		helper.RenewHelper(rankingList[index + 1], this.curType);
	}

	/// <summary>
	/// One row fewer than the ranking: 10 entries give 9 rows, and one or zero entries give no
	/// rows.
	/// </summary>
	private int OnGetRankCount()
	{
		if (this.rankingList.Count > 1)
			return this.rankingList.Count - 1;
		return 0;
	}
	#endregion

	#region Comparer Class
	private class BeforeRankComparer : IComparer<BeforeRankInfo>
	{
		/// <summary>
		/// A single shared instance; the comparer holds no state.
		/// </summary>
		public static IComparer<BeforeRankInfo> instance = new BeforeRankComparer();

		public int Compare(BeforeRankInfo x, BeforeRankInfo y)
		{
			if (x.rank < y.rank)
				return -1;
			else if (x.rank > y.rank)
				return 1;
			return 0;
		}
	}
	#endregion

	#region Event Function
	public void CloseButtonClick()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI(true);
	}

	public void ReceiveButtonClick()
	{
		// Nothing is sent when the window was opened without a claimable reward.
		if (!haveReward)
			return;

		ISFSObject obj = SFSObject.NewInstance();
		byte type = (byte)((int)curType + 1);
		obj.PutByte("1", type);
		Protocol.GetSeasonRankingReward.Send(obj, (isSuccess, sfsObject, code, result) =>
		{
			if (isSuccess)
			{
				// The update payload under "1" is optional; when it is present, it is applied and
				// its rewards are shown in a popup.
				if (sfsObject.ContainsKey("1"))
				{
					GameUpdateData gameUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"), false);
					gameUpdateData.Renew(false);
					gameUpdateData.ShowRewardPopup(false, -1);
				}

				// After a successful claim, the button is masked and the board window is told that
				// the reward for curType was taken.
				this.receiveBtnMaskObj.SetActive(true);
				BaseUIManager<RankingBoardUIManager>.Instance.rankingBoardWindow.ObtainReward(this.curType);
			}
			else
				LocalizationData.Instance.GetSeverErrorToString(code, result);
		});
	}
	#endregion
}
