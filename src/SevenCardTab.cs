/*
 * Shows the seven card offer: purchase progress, the day count and two fixed rewards, with one of
 * the activate, claim or claimed buttons. Init must run before ShowWindow. ShowWindow writes the
 * fixed texts and rewards through InvalidateFix, then the purchase state through Invalidate.
 */
using Script.Data.Enum;
using UI.Helper;
using UnityEngine;

public class SevenCardTab : MonoBehaviour {
    private GameObject rewardButtonObj;
    private GameObject rewardedButtonObj;
    private GameObject activateButtonObj;

    private UILabel titleLab;
    private UILabel dayLab;
    private UILabel hintLab;
    private UILabel charge;
    private UILabel rewardTitleLab;

    private LocalizeHelper localHelper;

    private RewardIconHelper[] rewards = new RewardIconHelper[2];

    /// <summary>
    /// Caches the widgets, including the two reward icons under Reward/0 and Reward/1.
    /// </summary>
    public void Init() {
        var trans = transform;

        rewardButtonObj = trans.Find("RewardButton").gameObject;
        rewardedButtonObj = trans.Find("RewardedButton").gameObject;
        activateButtonObj = trans.Find("ActivateButton").gameObject;
        titleLab = trans.Find("Title/Label").GetComponent<UILabel>();
        charge = trans.Find("Charge/Label").GetComponent<UILabel>();
        dayLab = trans.Find("Day/Label").GetComponent<UILabel>();
        hintLab = trans.Find("Hint/Label").GetComponent<UILabel>();
        rewardTitleLab = trans.Find("Reward/Title").GetComponent<UILabel>();

        for (var i = 0; i < 2; i++) {
            rewards[i] = trans.Find(string.Format("Reward/{0}", i)).GetComponent<RewardIconHelper>();
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow() {
        gameObject.SetActive(true);

        InvalidateFix();
        Invalidate();
    }

    private void InvalidateFix() {
        // The title and reward title both use word 3 with the SEVEN_CARD_DIA_DAY value. The hint
        // takes the required count and the day count.
        titleLab.text = string.Format(localHelper.GetWord(3), BasisType.SEVEN_CARD_DIA_DAY.GetInt());

        hintLab.text = string.Format(localHelper.GetWord(2), BasisType.SEVEN_CARD_DIA_COUNT.GetInt(), BasisType.SEVEN_CARD_DIA_DAY.GetInt());
        rewardTitleLab.text = string.Format(localHelper.GetWord(3), BasisType.SEVEN_CARD_DIA_DAY.GetInt());

        // Reads the SevenReward entry with id 0 and shows its first two reward items.
        var reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.SevenReward, 0, 0);
        for (var i = 0; i < 2; i++) {
            rewards[i].Invalidate(reward.rewardData[i]);
        }
    }

    /// <summary>
    /// Both reward buttons start hidden. When SevenCardCount is 0, only the activate button shows;
    /// above 0, exactly one of the reward and rewarded buttons shows, chosen by
    /// IsRewardedSevenCard.
    /// </summary>
    public void Invalidate() {
        rewardButtonObj.SetActive(false);
        rewardedButtonObj.SetActive(false);
        activateButtonObj.SetActive(GameDataManager.Instance.SevenCardCount < 1);

        if (GameDataManager.Instance.SevenCardCount > 0) {
            rewardButtonObj.SetActive(!GameDataManager.Instance.IsRewardedSevenCard);
            rewardedButtonObj.SetActive(GameDataManager.Instance.IsRewardedSevenCard);
        }

        // Shows the current buy count against SEVEN_CARD_DIA_COUNT and the number of seven card
        // days.
        charge.text = string.Format(localHelper.GetWord(0), GameDataManager.Instance.curBuyCount, BasisType.SEVEN_CARD_DIA_COUNT.GetInt());
        dayLab.text = string.Format(localHelper.GetWord(1), GameDataManager.Instance.SevenCardCount);
    }

    public void HideWindow() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only asks GameDataManager to grant the reward; the tab's buttons change only when Invalidate
    /// runs again.
    /// </summary>
    public void RewardButtonClick() {
        GameDataManager.Instance.RewardSevenCard();
    }

    // 상품 활성화 버튼
    public void ActivateButtonClick() {
        // Closes the daily bonus window first, then opens the ruby purchase from the top menu.
        BaseUIManager<DailyBonusUIManager>.Instance.dailyBonusWindow.CloseButtonClick();
        TownUIManager.Instance.topMenuWindow.AddRubyButtonClick();
    }

}
