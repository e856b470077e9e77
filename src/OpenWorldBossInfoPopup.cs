/*
 * Builds a three-tab popup describing the open-world boss, its rank rewards and boxes. Init caches
 * the tab highlights, the panels, the labels and two fixed 15-slot reward grids. ShowWindow
 * registers Close on GameManager's UI stack, resets to the first tab and redraws. Invalidate hides
 * every tab and panel, shows the current one and fills only that tab's content. It picks localized
 * words and reward tables by whether the current dungeon equals the first entry of
 * Globals.openWorldDungeon. HideWindow pops the UI stack through BackUI rather than deactivating
 * the popup directly.
 */
using UnityEngine;

public class OpenWorldBossInfoPopup : MonoBehaviour
{
	LocalizeHelper localHelper;

	public enum TabType
	{
		BossInfo, RewardInfo, BoxInfo
	}

	TabType curTabType;

	/// <summary>
	/// Indexed by (int)TabType, so the enum order must match the Tab/0..2 and Main/0..2 child
	/// names.
	/// </summary>
	GameObject[] tabObj = new GameObject[3];
	GameObject[] mainObj = new GameObject[3];

	UILabel bossInfoRedLab;
	UILabel bossInfoBlueLab;
	UILabel rewardInfoRedLab;
	UILabel rewardInfoBlueLab;
	UILabel bossTimeRedLab;
	UILabel bossTimeBlueLab;
	UILabel[] boxInfoLab = new UILabel[4];
	OpenworldResultHelper[] redRewardHelper = new OpenworldResultHelper[15];
	OpenworldResultHelper[] blueRewardHelper = new OpenworldResultHelper[15];

	public void Init ()
	{
		Transform root = transform;
		for (int i = 0; i < 3; i++)
		{
			tabObj[i] = root.Find(string.Format("Tab/{0}/Btn/On", i)).gameObject;
			mainObj[i] = root.Find(string.Format("Main/{0}", i)).gameObject;
		}

		bossInfoRedLab = root.Find("Main/0/Red").GetComponent<UILabel>();
		bossInfoBlueLab = root.Find("Main/0/Blue").GetComponent<UILabel>();
		bossTimeRedLab = root.Find("Main/0/Red/Time").GetComponent<UILabel>();
		bossTimeBlueLab = root.Find("Main/0/Blue/Time").GetComponent<UILabel>();

		for (int i = 0; i < 4; i++)
		{
			boxInfoLab[i] = root.Find(string.Format("Main/2/Grid/{0}", i)).GetComponent<UILabel>();
		}

		rewardInfoRedLab = root.Find("Main/1/Scroll/Red").GetComponent<UILabel>();
		rewardInfoBlueLab = root.Find("Main/1/Scroll/Blue").GetComponent<UILabel>();

		for (int i = 0; i < 15; i++)
		{
			redRewardHelper[i] = root.Find(string.Format("Main/1/Scroll/Red/Grid/{0}", i)).GetComponent<OpenworldResultHelper>();
			blueRewardHelper[i] = root.Find(string.Format("Main/1/Scroll/Blue/Grid/{0}", i)).GetComponent<OpenworldResultHelper>();
		}

		localHelper = GetComponent<LocalizeHelper>();
	}

	public void ShowWindow ()
	{
		// Pushes Close so the UI back stack can deactivate this popup; the BackUI call in
		// HideWindow pairs with this push.
		NonCreateSingleton<GameManager>.Instance.AddUI(Close);

		localHelper.Localize();
		gameObject.SetActive(true);

		// Every open starts on the BossInfo tab, whichever tab was viewed last.
		SetInitialData();
		RenewWindow();
	}

	public void HideWindow ()
	{
		NonCreateSingleton<GameManager>.Instance.BackUI();
	}

	public void RenewWindow ()
	{
		Invalidate();
	}

	void SetInitialData ()
	{
		curTabType = TabType.BossInfo;
	}

	void Invalidate ()
	{
		for (int i = 0; i < 3; i++)
		{
			tabObj[i].SetActive(false);
			mainObj[i].SetActive(false);
		}

		// Example: RewardInfo casts to 1, so only Tab/1/Btn/On and Main/1 stay active.
		int index = (int)curTabType;
		tabObj[index].SetActive(true);
		mainObj[index].SetActive(true);

		switch (curTabType)
		{
		case TabType.BossInfo:
			Invalidate_BossInfo();
			break;
		case TabType.RewardInfo:
			Invalidate_RewardInfo();
			break;
		case TabType.BoxInfo:
			Invalidate_BoxInfo();
			break;
		}
	}

	void Invalidate_BossInfo ()
	{
		// The dungeon matching the first entry of openWorldDungeon uses words 0, 1, 8 and 9; any
		// other dungeon uses 12, 13, 10 and 11.
		if (Globals.openWorldDungeonIndex == Globals.openWorldDungeon[0])
		{
			bossInfoRedLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(0));
			bossInfoBlueLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(1));

			bossTimeRedLab.text = localHelper.GetWord(8);
			bossTimeBlueLab.text = localHelper.GetWord(9);
		}
		else
		{
			bossInfoRedLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(12));
			bossInfoBlueLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(13));

			bossTimeRedLab.text = localHelper.GetWord(10);
			bossTimeBlueLab.text = localHelper.GetWord(11);
		}
	}

	void Invalidate_RewardInfo ()
	{
		if (Globals.openWorldDungeonIndex == Globals.openWorldDungeon[0])
		{
			rewardInfoRedLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(6));
			rewardInfoBlueLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(7));
		}
		else
		{
			rewardInfoRedLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(14));
			rewardInfoBlueLab.text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(15));
		}

		// Clears all 15 slots first so slots beyond the new reward count stay hidden.
		for (int i = 0; i < 15; i++)
		{
			redRewardHelper[i].gameObject.SetActive(false);
			blueRewardHelper[i].gameObject.SetActive(false);
		}

		// Index 0 or 1 picks this dungeon's entry in both openWorldBossIndex1 and
		// openWorldBossIndex2.
		if (Globals.openWorldDungeonIndex == Globals.openWorldDungeon[0])
		{
			InvaildateReward(0);
		}
		else
		{
			InvaildateReward(1);
		}
	}

	/// <summary>
	/// Takes the row count from the red boss's reward table and reads the blue boss for the same
	/// ranks. Ranks are 1-based, so slot 0 shows rank 1 and slot i shows rank i + 1.
	/// </summary>
	void InvaildateReward (int index)
	{
		int count = RewardDataHelper.Instance.GetRewardCount(RewardCategoryType.OpenWorldBossRank, Globals.openWorldBossIndex1[index]);
		for (int i = 0; i < count; i++)
		{
			Reward red = RewardDataHelper.Instance.GetReward(RewardCategoryType.OpenWorldBossRank, Globals.openWorldBossIndex1[index], i + 1);
			Reward blue = RewardDataHelper.Instance.GetReward(RewardCategoryType.OpenWorldBossRank, Globals.openWorldBossIndex2[index], i + 1);

			redRewardHelper[i].gameObject.SetActive(true);
			blueRewardHelper[i].gameObject.SetActive(true);

			redRewardHelper[i].Invalidate(i + 1, red);
			blueRewardHelper[i].Invalidate(i + 1, blue);
		}
	}

	void Invalidate_BoxInfo ()
	{
		for (int i = 0; i < 4; i++)
		{
			// Box labels use words 2 through 5: i = 0 reads word 2 and i = 3 reads word 5.
			boxInfoLab[i].text = string.Format("[FF9500]▶[-] [E5CFB8]{0}[-] [FF9500]◀[-]", localHelper.GetWord(i + 2));
		}
	}

	void Close ()
	{
		gameObject.SetActive(false);
	}

	public void CloseButtonClick ()
	{
		HideWindow();
	}

	/// <summary>
	/// _index arrives as the tab number in text, so "2" becomes BoxInfo. Clicking the tab that is
	/// already active returns without redrawing.
	/// </summary>
	public void TabButtonClick (string _index)
	{
		TabType tabType = Constant.ToEnum<TabType>(int.Parse(_index));

		if (tabType == curTabType)
		{
			return;
		}

		curTabType = tabType;

		Invalidate();
	}
}
