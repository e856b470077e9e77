/*
 * Shows the win and lose rewards and a rank reward list, either for 3v3 (ShowBattle3UI) or for the
 * GuildDungeon30 ranking (ShowBattle5UI). Both Show methods run the one-time Init, which hooks up
 * the list view callbacks. They then register CloseEvent, fill four win icons and four lose icons
 * from a fixed dungeon entry, load the rank list and initialize the list view. The list view calls
 * OnGetItemCount and OnUpdateItem, which read rankList, so the list must be loaded before
 * rankView.Init.
 */
using Script;
using Script.Data;
using System.Collections.Generic;
using UI.Helper;
using UnityEngine;

public class BattleRewardWindow : MonoBehaviour
{
    public CUIListView rankView;

    private RewardIconHelper[] winReward = new RewardIconHelper[4];
    private RewardIconHelper[] loseReward = new RewardIconHelper[4];

    private List<Reward> rankList;

    private bool isInit;

    private void Init()
    {
        if (this.isInit)
        {
            return;
        }

        this.isInit = true;

        // These are set before any rankView.Init, so the list view can ask for the count and fill
        // rows.
        this.rankView.OnUpdateItem = this.OnUpdateItem;
        this.rankView.OnGetItemCount = this.OnGetItemCount;

        var t = transform;
        for (var i = 0; i < 4; i++)
        {
            this.winReward[i] = t.Find(string.Format("Info/Left/WinReward/Grid/{0}", i)).GetComponent<RewardIconHelper>();
            this.loseReward[i] = t.Find(string.Format("Info/Left/LoseReward/Grid/{0}", i)).GetComponent<RewardIconHelper>();
        }
    }

    public void ShowBattle3UI()
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        this.Init();
        GameManager.Instance.AddUI(this.CloseEvent, false);

        var dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57980];
        var winData = RewardDataHelper.Instance.GetReward(dungeonInfo.RewardClear);
        var loseData = RewardDataHelper.Instance.GetReward(dungeonInfo.RewardFail);

        // Both reward entries must hold at least four items, one for each icon.
        for (var i = 0; i < 4; i++)
        {
            this.winReward[i].Invalidate(winData.rewardData[i]);
            this.loseReward[i].Invalidate(loseData.rewardData[i]);
        }

        this.rankList = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.PVP3_RANK);
        this.rankView.Init();
    }

    public void ShowBattle5UI()
    {
        SoundManager.Instance.PlayEffect("Sound_Popup");

        this.Init();
        GameManager.Instance.AddUI(this.CloseEvent, false);

        var dungeonInfo = DungeonDataHelper.Instance.dungeonInstantDic[57990];
        var winData = RewardDataHelper.Instance.GetReward(dungeonInfo.RewardClear);
        var loseData = RewardDataHelper.Instance.GetReward(dungeonInfo.RewardFail);

        for (var i = 0; i < 4; i++)
        {
            this.winReward[i].Invalidate(winData.rewardData[i]);
            this.loseReward[i].Invalidate(loseData.rewardData[i]);
        }

        // Uses the GuildDungeon30 rank rewards instead of PVP3_RANK.
        this.rankList = RewardDataHelper.Instance.GetRewardList(RewardCategoryType.GuildDungeon30);
        this.rankView.Init();
    }

    /// <summary>
    /// Each row object is expected to carry a BattleRankRewardSlot, which is filled with the reward
    /// at that index.
    /// </summary>
    public void OnUpdateItem(int index, GameObject go)
    {
        var slot = go.GetComponent<BattleRankRewardSlot>();
        slot.Invaildate(this.rankList[index]);
    }

    public int OnGetItemCount()
    {
        return this.rankList.Count;
    }

    #region ButtonEvents

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        // Destroys the whole manager object and clears its singleton instance.
        BaseUIManager<BattleRewardUIManager>.Instance.DestroyUI();
    }

    #endregion
}
