/*
 * Builds the open world ranking result list. OpenworldResultWindow hands a list of
 * OpenworldResultInfo to a CUIListView through its update and count callbacks. Each row's
 * OpenworldResultHelper then draws the slot style, the rank (a medal sprite for the top three, a
 * label otherwise), the score, the point reward count and up to three item icons. A second
 * Invalidate overload draws a row from a rank and a Reward definition instead.
 * OpenworldResultInfoSort orders entries by score, highest first. OpenworldResultWindow.Init must
 * run before ShowWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using Script.Data.Enum;

public class OpenworldResultHelper : MonoBehaviour
{
	private UISprite slotSpr;
	private UISprite rankSpr;
	private UILabel rankLab;
	private UILabel nameLab;
	private UILabel scoreLab;
	private UILabel rewardCountLab;
	private UITexture[] boxIconTex = new UITexture[3];
	private UILabel[] itemCountLab = new UILabel[3];
	private LocalizeHelper localHelper;

	/// <summary>
	/// Set on the component; BoxIcon1 and BoxIcon2 are looked up only when this is true, otherwise
	/// slots 1 and 2 stay unassigned.
	/// </summary>
	public bool isBoxs;

	private OpenworldResultInfo data;

	private bool init;

	/// <summary>
	/// Both Invalidate overloads call this, so the row caches its widgets on whichever first use
	/// comes first and never again.
	/// </summary>
	private void Init()
	{
		if (init)
		{
			return;
		}
		init = true;

		var trans = transform;

		slotSpr = GetComponent<UISprite>();
		rankSpr = trans.Find("RankIcon").GetComponent<UISprite>();
		rankLab = trans.Find("Rank").GetComponent<UILabel>();
		nameLab = trans.Find("Name").GetComponent<UILabel>();
		scoreLab = trans.Find("Score").GetComponent<UILabel>();
		rewardCountLab = trans.Find("RewardCount").GetComponent<UILabel>();

		boxIconTex[0] = trans.Find("BoxIcon").GetComponent<UITexture>();
		itemCountLab[0] = trans.Find("BoxIcon/Label").GetComponent<UILabel>();

		if (isBoxs)
		{
			for (int i = 1; i < 3; i++)
			{
				boxIconTex[i] = trans.Find(string.Format("BoxIcon{0}", i)).GetComponent<UITexture>();
				itemCountLab[i] = trans.Find(string.Format("BoxIcon{0}/Label", i)).GetComponent<UILabel>();
			}
		}

		localHelper = GetComponent<LocalizeHelper>();
		localHelper.Localize();
	}

	public void Invalidate(OpenworldResultInfo data)
	{
		Init();
		this.data = data;

		// Every item slot is hidden first, so a recycled row does not keep icons from its previous
		// data.
		for (int i = 0; i < 3; i++)
		{
			boxIconTex[i].gameObject.SetActive(false);
		}

		if (data.rewards != null)
		{
			// rewardLength counts every non-point reward, including those with RewardId 0, so such
			// a reward leaves its slot hidden. For example, rewards [point, id 0, id 500] leave
			// slot 0 hidden and show item 500 in slot 1.
			int rewardLength = 0;

			for (int i = 0; i < data.rewards.Length; i++)
			{
				if (data.rewards[i].type == RewardDataType.OpenWorldPoint)
				{
					rewardCountLab.text = data.rewards[i].count.ToString();
				}
				else
				{
					if (data.rewards[i].RewardId != 0)
					{
						boxIconTex[rewardLength].gameObject.SetActive(true);
						boxIconTex[rewardLength].ItemIcon(data.rewards[i].RewardId);
						itemCountLab[rewardLength].text = string.Format("X{0}", data.rewards[i].count);
					}
					rewardLength++;
				}
			}

			// The player name is shown only when the entry has more than two rewards.
			if (data.rewards.Length > 2)
			{
				nameLab.text = data.name;
			}
			else
			{
				nameLab.text = string.Empty;
			}
		}
		else
		{
			nameLab.text = string.Empty;
		}

		slotSpr.spriteName = data.isParty ? "ui_slotbar_008" : "ui_slotbar_006";
		// Ranks 1 to 3 show a medal sprite and hide the label; any higher rank hides the sprite
		// and formats the number with localized word 0.
		rankSpr.enabled = data.rank <= 3;
		rankLab.enabled = data.rank > 3;

		if (data.rank == 1)
		{
			rankSpr.spriteName = "ui_mark_ranking_1st";
		}
		else if (data.rank == 2)
		{
			rankSpr.spriteName = "ui_mark_ranking_2nd";
		}
		else if (data.rank == 3)
		{
			rankSpr.spriteName = "ui_mark_ranking_3rd";
		}
		else
		{
			rankLab.text = string.Format(localHelper.GetWord(0), data.rank);
		}

		scoreLab.text = string.Format(localHelper.GetWord(1), data.score);
	}

	/// <summary>
	/// Draws a reward preview row with only slot 0. Among the non-point rewards with a nonzero id,
	/// the last one sets the icon, the count and the name. Point counts use the "n0" format, so
	/// 12345 shows with group separators. Score and slot style are left untouched.
	/// </summary>
	public void Invalidate(int rank, Reward reward)
	{
		Init();

		boxIconTex[0].gameObject.SetActive(false);

		nameLab.text = string.Empty;

		if (reward != null && reward.rewardData != null)
		{
			for (int i = 0; i < reward.rewardData.Length; i++)
			{
				if(reward.rewardData[i].type == RewardDataType.OpenWorldPoint)
				{
					rewardCountLab.text = reward.rewardData[i].count.ToString("n0");
				}
				else if (reward.rewardData[i].RewardId != 0)
				{
					boxIconTex[0].gameObject.SetActive(true);
					boxIconTex[0].ItemIcon(reward.rewardData[i].RewardId);
					itemCountLab[0].text = string.Format("X{0}", reward.rewardData[i].count);
					nameLab.text = LocalizationData.Instance.GetWord(reward.rewardData[i].RewardId);
				}
			}
		}
		else
		{
			nameLab.text = string.Empty;
		}

		rankSpr.enabled = rank <= 3;
		rankLab.enabled = rank > 3;

		if (rank == 1)
		{
			rankSpr.spriteName = "ui_mark_ranking_1st";
		}
		else if (rank == 2)
		{
			rankSpr.spriteName = "ui_mark_ranking_2nd";
		}
		else if (rank == 3)
		{
			rankSpr.spriteName = "ui_mark_ranking_3rd";
		}
		else
		{
			rankLab.text = string.Format(localHelper.GetWord(0), rank);
		}
	}
}

public class OpenworldResultWindow : MonoBehaviour
{
	public CUIListView openworldResultListView;

	private GameObject windowObj;
	private GameObject descPopupObj;

	private UILabel timeLab;
	private ParticleSystemHelper effectHelper;

	private LocalizeHelper localHelper;

	private List<OpenworldResultInfo> openworldResultList;

	public void Init()
	{
		var trans = transform;
		windowObj = trans.Find("Window").gameObject;
		descPopupObj = trans.Find("DescPopup").gameObject;

		timeLab = trans.Find("Window/Time/Label").GetComponent<UILabel>();
		effectHelper = trans.Find("Window/Effect").GetComponent<ParticleSystemHelper>();
		effectHelper.Init();

		// The list view pulls row count and row content through these two callbacks instead of
		// being handed the list.
		this.openworldResultListView.OnUpdateItem = OnUpdateOpenworldResult;
		this.openworldResultListView.OnGetItemCount = OnGetOpenworldResultCount;

		localHelper = GetComponent<LocalizeHelper>();
	}

	public void ShowWindow(List<OpenworldResultInfo> list)
	{
		localHelper.Localize();
		this.openworldResultList = list;
		windowObj.SetActive(true);
		// Deactivating and then reactivating the effect object makes it run its enable logic again
		// each time the window opens.
		effectHelper.gameObject.SetActive(false);
		effectHelper.gameObject.SetActive(true);
		Invalidate();
	}

	public void HideWindow()
	{
		windowObj.SetActive(false);
	}

	private void Invalidate()
	{
		TimeSpan cooltime = DungeonMonsterDataHelper.Instance.GetLastOpenWorldAppearTimeFromNow();
		// Only the Minutes and Seconds parts are printed, so 1 h 5 m 3 s shows as "05:03".
		timeLab.text = string.Format("{0:00}:{1:00}", cooltime.Minutes, cooltime.Seconds);
		openworldResultListView.Init(true);
	}
	private void OnUpdateOpenworldResult(int index, GameObject go)
	{
		var ctrl = go.GetComponent<OpenworldResultHelper>();
		ctrl.Invalidate(openworldResultList[index]);
	}

	private int OnGetOpenworldResultCount()
	{
		// Before the first ShowWindow the list is null, so the view builds zero rows.
		if (openworldResultList == null)
		{
			return 0;
		}
		return openworldResultList.Count;
	}

	public void ConfirmButtonClick()
	{
		HideWindow();
	}

	public void DescButtonClick()
	{
		descPopupObj.SetActive(true);
	}

	public void DescPopupConfirmButtonClick()
	{
		descPopupObj.SetActive(false);
	}
}

public class OpenworldResultInfo
{
	public int uid { get; set; }
	public int score { get; set; }
	public int rewardCount { get; set; }
	public int boxId { get; set; }
	public int rank { get; set; }
	public string name { get; set; }
	public bool isParty { get; set; }
	/// <summary>
	/// Only the second constructor sets rewards; rows built with the first constructor leave it
	/// null and show an empty name.
	/// </summary>
	public RewardSimpleData[] rewards;
	public int ItemItemCount { get; set; }

	public OpenworldResultInfo(int uid, int score, int rewardCount, int boxId, int ItemItemCount = 0)
	{
		this.uid = uid;
		this.score = score;
		this.rewardCount = rewardCount;
		this.boxId = boxId;
		this.ItemItemCount = ItemItemCount;
	}

	public OpenworldResultInfo(int uid, int score, RewardSimpleData[] rewards)
	{
		this.uid = uid;
		this.score = score;

		this.rewards = rewards;
	}
}

public class OpenworldResultInfoSort : IComparer<OpenworldResultInfo>
{
	public static IComparer<OpenworldResultInfo> instance = new OpenworldResultInfoSort();

	/// <summary>
	/// Higher score sorts first; equal scores compare as 0, so their order is left to the sorting
	/// routine.
	/// </summary>
	public int Compare(OpenworldResultInfo x, OpenworldResultInfo y)
	{
		if (x.score > y.score)
		{
			return -1;
		}
		else if (x.score < y.score)
		{
			return 1;
		}
		return 0;
	}
}
