/*
 * Shows guild dungeon rewards: a headcount reward and a single reward at the top, and two
 * scrolling lists of rank rewards. Init caches both rank reward lists from RewardDataHelper and
 * wires the list view callbacks, so it must run before ShowWindow. ShowWindow fills the top icons
 * and re-initializes both list views, which then read the cached lists through the item callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UI.Helper;

/// <summary>
/// 길드 보상 팝업
/// </summary>
public class GuildRewardPopup : MonoBehaviour
{
    private UILabel join30InfoLab;             ///< 30명 가입 정보
    private RewardIconHelper join30Reward;     ///< 계정당 30명 가입 보상
    private RewardIconHelper joinAllReward;    ///< 1인 모두 가입 보상

    public CUIListView scrollLeft;             ///< 엠블럼 보상 리스트
    public CUIListView scrollRight;            ///< 단체모임 보상 리스트

    private LocalizeHelper localHelper;

    private List<Reward> guildRankReward = new List<Reward>();
    private List<Reward> guildIndividualRankReward = new List<Reward>();

    public void Init()
    {
        var zTf = transform.Find("Window");

        join30InfoLab = zTf.Find("Join30Reward/Rank/Rank").GetComponent<UILabel>();
        join30Reward = zTf.Find("Join30Reward/Reward").GetComponent<RewardIconHelper>();
        joinAllReward = zTf.Find("JoinAllReward/Reward").GetComponent<RewardIconHelper>();
       
        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();

        // The left list view is fed from guildRankReward and the right one from
        // guildIndividualRankReward.
        guildRankReward = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.GuildDungeonRank);
        guildIndividualRankReward = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.GuildDungeonIndividualRank);

        // 스크롤 업데이트 등록
        scrollLeft.OnUpdateItem = OnUpdateLeftItem;
        scrollLeft.OnGetItemCount = OnGetLeftItemCount;
        scrollRight.OnUpdateItem = OnUpdateRightItem;
        scrollRight.OnGetItemCount = OnGetRightItemCount;
    }

    public void ShowWindow()
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup");
        gameObject.SetActive(true);

        // Takes the first GuildDungeon30 entry, so that category must hold at least one reward
        // with at least one rewardData item.
        var reward = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.GuildDungeon30)[0];

        // 계정 보상 정보
        join30InfoLab.text = string.Format("{0}{1}", reward.condition1, localHelper.GetWord(0));
        // 계정 보상 리스트
        join30Reward.Invalidate(reward.rewardData[0]);

        // 1인 리스트
        joinAllReward.Invalidate(guildIndividualRankReward[0].rewardData[0]);

        // Re-initializing on every open makes both list views reload their counts and slots from
        // the cached lists.
        scrollLeft.Init(true);
        scrollRight.Init(true);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void OnUpdateLeftItem(int index, GameObject go)
    {
        var slot = go.GetComponent<GuildRankRewardSlot>();

        slot.InvaildateGuild(guildRankReward[index]);
    }

    public int OnGetLeftItemCount()
    {
        return guildRankReward.Count;
    }

    public void OnUpdateRightItem(int index, GameObject go)
    {
        var slot = go.GetComponent<GuildRankRewardSlot>();

        slot.InvaildateIndividual(guildIndividualRankReward[index]);
    }

    /// <summary>
    /// The count matches the list, so the right list view shows indices 0 to Count-1.
    /// </summary>
    public int OnGetRightItemCount()
    {
        return guildIndividualRankReward.Count;
    }

    public void CloseButtonClick()
    {
        HideWindow();
    }
}
