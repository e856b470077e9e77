/*
 * Shows the 3v3 rank reward claim popup for a given season and tier, and claims that reward from
 * the server. ShowWindow registers the close callback, stores the season and tier, and redraws the
 * labels, the tier icon and two reward icons. When the server reply succeeds, ReceiveButtonClick
 * applies the returned update data, tells the main 3v3 window the reward was taken, closes this
 * popup and then shows the reward popup. Init must run before ShowWindow, because it looks up
 * every child widget.
 */
using Script.Data;
using Sfs2X.Entities.Data;
using UI.Helper;
using UnityEngine;

public class Battle3RewardReceivePopup : MonoBehaviour
{
    private UISprite iconSpr;
    private UILabel tierLab;
    private UILabel seasonLab;

    private RewardIconHelper reward0;
    private RewardIconHelper reward1;

    private LocalizeHelper localHelper;

    private int curSeason;
    private TierType curTier;

    public void Init()
    {
        var t = this.transform;
        this.iconSpr = t.Find("Icon").GetComponent<UISprite>();
        this.tierLab = t.Find("Tier").GetComponent<UILabel>();
        this.seasonLab = t.Find("Season").GetComponent<UILabel>();
        this.reward0 = t.Find("Reward0").GetComponent<RewardIconHelper>();
        this.reward1 = t.Find("Reward1").GetComponent<RewardIconHelper>();
        this.localHelper = this.GetComponent<LocalizeHelper>();
        this.localHelper.Localize();
    }

    public void ShowWindow(int season, TierType tier)
    {
        this.gameObject.SetActive(true);
        // Registering CloseEvent lets GameManager.BackUI close this popup, so both close paths end
        // in HideWindow.
        GameManager.Instance.AddUI(this.CloseEvent, false);

        this.SetInitialData(season, tier);
        this.RenewWindow();
    }

    public void HideWindow()
    {
        this.gameObject.SetActive(false);
    }

    public void RenewWindow()
    {
        this.Invalidate();
    }

    private void SetInitialData(int season, TierType tier)
    {
        this.curSeason = season;
        this.curTier = tier;
    }

    private void Invalidate()
    {
        this.tierLab.text = this.curTier.GetTierName();
        this.iconSpr.spriteName = this.curTier.GetTierSpriteName();
        // Localized word 0 is used as a format string, with the season number as its argument.
        this.seasonLab.text = string.Format(this.localHelper.GetWord(0), this.curSeason);
        // The tier's enum value is the key into the PVP3_RANK rewards, and the entry must hold at
        // least two reward items.
        var reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.PVP3_RANK, (int)this.curTier);
        this.reward0.Invalidate(reward.rewardData[0]);
        this.reward1.Invalidate(reward.rewardData[1]);
    }

    private void CloseEvent()
    {
        this.HideWindow();
    }

    #region ButtonEvents

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI(true);
    }

    public void ReceiveButtonClick()
    {
        Protocol.GetPvPTierReward.Send(null, (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode result) => 
        {
            if (isSuccess)
            {
                var rUpdateData = new GameUpdateData(sfsObject.GetSFSObject("1"));
                rUpdateData.Renew(false);
                Battle3UIManager.Instance.battl3Window.OnWasRewardReceived();

                // BackUI runs before the reward popup opens, so this popup's close callback fires
                // first.
                GameManager.Instance.BackUI(true);

                rUpdateData.ShowRewardPopup(false);
            }
        });
    }

    #endregion
}
