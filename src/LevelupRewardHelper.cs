/*
 * Shows one row of the level-up reward list: the level number, a localized title built from the
 * level, a clear marker once the player's level has reached it, and up to three reward icons from
 * the LevelUp reward table for that level.
 */
using UI.Helper;
using UnityEngine;

public class LevelupRewardHelper : MonoBehaviour
{
	private RewardIconHelper[] rewardHelper = new RewardIconHelper[3];

	private bool init;

	private SystemLevelUp data;

	private UILabel levelLab;

	private UILabel nameLab;

	private UISprite clearSpr;

	private LocalizeHelper localHelper;

	private void Init()
	{
		if (this.init)
		{
			return;
		}
		this.init = true;
		Transform transform = base.transform;
		this.levelLab = transform.Find("Level/Level").GetComponent<UILabel>();
		this.nameLab = transform.Find("Name").GetComponent<UILabel>();
		this.clearSpr = transform.Find("Clear").GetComponent<UISprite>();
		for (int i = 0; i < 3; i++)
		{
			this.rewardHelper[i] = transform.Find(string.Format("RewardGrid/{0}", i)).GetComponent<RewardIconHelper>();
		}
		this.localHelper = base.GetComponent<LocalizeHelper>();
		this.localHelper.Localize();
	}

	public void RenewSlot(SystemLevelUp data)
	{
		this.Init();
		this.data = data;
		this.Invalidate();
	}

	private void Invalidate()
	{
		this.levelLab.text = this.data.level.ToString();
		this.nameLab.text = string.Format(LocalizationData.Instance.GetWord(85046), this.data.level.ToString());
		// The marker shows for every level at or below the player's: at user level 10, rows 1 to
		// 10 are marked.
		this.clearSpr.enabled = (this.data.level <= GameDataManager.Instance.userInfo.Level);
		Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.LevelUp, this.data.level, 0);
		// Rewards past the third are skipped because only three icons exist; when there are fewer
		// than three, the remaining icons are not touched.
		for (int i = 0; i < reward.rewardData.Length; i++)
		{
			if (i < 3)
			{
				this.rewardHelper[i].Invalidate(reward.rewardData[i], 0);
			}
		}
	}
}
