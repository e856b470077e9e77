/*
 * Popup listing world boss rewards, with four participation reward icons and a scrolling list of
 * ranking tiers. Init must run before ShowWindow, because it binds the icons and wires the list
 * view's update and count callbacks. ShowWindow registers CloseEvent with GameManager and reloads
 * the data. Closing goes through BackUI(true).
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

public class WorldBossRankingRewardPopup : MonoBehaviour
{
    public CUIListView rankingRewardListView;

    List<Reward> rankingRewardList;

    RewardIconHelper[] rewardIcon = new RewardIconHelper[4];

    LocalizeHelper localHelper;

    public void Init()
    {
        Transform tr = transform;

        for (int i = 0; i < 4; ++i)
        {
            rewardIcon[i] = tr.Find(string.Format("EnterReward/Grid/{0}", i)).GetComponent<RewardIconHelper>();
        }

        rankingRewardListView.OnUpdateItem = OnUpdateRankingReward;
        rankingRewardListView.OnGetItemCount = OnGetRankingRewardCount;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent);

        Invalidate();
    }

    public void HideWindow()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    void CloseEvent()
    {
        gameObject.SetActive(false);
    }

    void Invalidate()
    {
        // The participation reward is looked up with key 0, and four entries are read from it.
        Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.WorldBossJoin, 0);
        for (int i = 0; i < 4; ++i)
        {
            rewardIcon[i].Invalidate(reward.rewardData[i]);
        }

        rankingRewardList = RewardDataHelper.Instance.GetWorldBossRankingReward();
        // The list is assigned before the list view initialises, so the count callback sees the
        // new data.
        rankingRewardListView.Init(true);
    }

    void OnUpdateRankingReward(int index, GameObject go)
    {
        WorldBossRankingRewardHelper rewardHelper = go.GetComponent<WorldBossRankingRewardHelper>();
        // Each visible row reuses its helper and redraws it from the tier at that index.
        rewardHelper.RenewSlot(rankingRewardList[index]);
    }

    int OnGetRankingRewardCount()
    {
        // Before the first Invalidate the list is null, which gives an empty list.
        if (rankingRewardList == null)
        {
            return 0;
        }
        return rankingRewardList.Count;
    }

    public void CloseButtonClick()
    {
        HideWindow();
    }
}
