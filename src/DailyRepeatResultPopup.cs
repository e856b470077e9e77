/*
 * Shows the summary of a repeated dungeon run: the tickets spent, the heroes in the party and the
 * rewards gathered. Init must run first, because it caches the window parts and prepares the hero
 * and reward helpers that every later method uses. ShowPopup registers CloseEvent with GameManager
 * and picks the stop or OK button. It then fills the window through Invalidate from GameManager's
 * repeat state. Closing goes through GameManager.BackUI, and the stop path asks for confirmation
 * before ending the repeat.
 */
using System.Collections.Generic;
using UI.Helper;
using UnityEngine;

public class DailyRepeatResultPopup : MonoBehaviour
{
    #region External Component
    private GameObject windowObj;
    private UILabel enegyLab;

    private UIGrid heroGrid;
    /// <summary>
    /// Five hero slots and four reward slots, matching the numbered children HeroGrid/0 to 4 and
    /// RewardGrid/0 to 3 that Init looks up.
    /// </summary>
    private ResultHeroIconHelper[] heroHelper = new ResultHeroIconHelper[5];

    private UITexture ticketTex;
    private UIGrid rewardGrid;
    private RewardIconHelper[] rewardHelper = new RewardIconHelper[4];

    private GameObject stopBtnObj;
    private GameObject okBtnObj;

    private LocalizeHelper localHelper;

    /// <summary>
    /// Must run before ShowPopup. If a child path is missing, Find returns null and the chained
    /// GetComponent call throws.
    /// </summary>
    public void Init()
    {
        Transform windowTransform = transform.Find("Window");

        windowObj = windowTransform.gameObject;

        ticketTex = windowTransform.Find("Enegy/Icon").GetComponent<UITexture>();
        enegyLab = windowTransform.Find("Enegy/Count").GetComponent<UILabel>();

        heroGrid = windowTransform.Find("Hero/HeroGrid").GetComponent<UIGrid>();
        for (int i = 0; i < 5; ++i)
        {
            heroHelper[i] = windowTransform.Find(string.Format("Hero/HeroGrid/{0}", i))
                                           .GetComponent<ResultHeroIconHelper>();
            heroHelper[i].Init();
        }

        rewardGrid = windowTransform.Find("Reward/RewardGrid").GetComponent<UIGrid>();
        for (int i = 0; i < 4; ++i)
        {
            rewardHelper[i] = windowTransform.Find(string.Format("Reward/RewardGrid/{0}", i))
                                             .GetComponent<RewardIconHelper>();
            rewardHelper[i].Init();
        }

        stopBtnObj = windowTransform.Find("Button/StopBtn").gameObject;
        okBtnObj = windowTransform.Find("Button/OkBtn").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }
    #endregion

    #region Show/Hide Function
    public void ShowPopup(bool isResult)
    {
        GameManager.Instance.AddUI(CloseEvent);
        // When opened mid-repeat rather than as the final result, the game is paused and the stop
        // button is shown instead of OK.
        if (!isResult)
            Extensions.ChangeTimeScaleZero();
        
        stopBtnObj.SetActive(!isResult);
        okBtnObj.SetActive(isResult);
        
        windowObj.SetActive(true);

        Invalidate();
    }

    public void HidePopup()
    {
        GameManager.Instance.BackUI();
    }
    #endregion

    #region Invalidate Function
    private void Invalidate()
    {
        ticketTex.ItemIcon(GameManager.Instance.dungeonInfo.ticketIndex);
        // Total tickets used is the repeat count times the ticket cost per run. For example, 3
        // runs at 5 tickets shows X15.
        enegyLab.text = string.Format("X{0}", GameManager.Instance.curRepeatCount * GameManager.Instance.dungeonInfo.Ticket);

        const int HERO_MAX_COUNT = 5;
        // All five slots are hidden first, so slots past the current hero count stay hidden. A
        // null hero also leaves its slot hidden.
        for (int i = 0; i < HERO_MAX_COUNT; ++i)
        {
            heroHelper[i].gameObject.SetActive(false);
        }
        int heroCnt = Extensions.GetHeroCount();
        for (int i = 0; i < heroCnt; ++i)
        {
            Hero hero = Extensions.GetIngameHero(i);
            if (hero == null)
            {
                heroHelper[i].gameObject.SetActive(false);
                continue;
            }
            heroHelper[i].gameObject.SetActive(true);
            heroHelper[i].InvalidateWithRepeat(hero);
        }
        heroGrid.enabled = true;
        heroGrid.Reposition();

        const int REWARD_MAX_COUNT = 4;
        for (int i = 0; i < REWARD_MAX_COUNT; ++i)
        {
            rewardHelper[i].gameObject.SetActive(false);
        }

        List<GameManager.RepeatReward> rewardList = GameManager.Instance.repeatRewardList;
        // Reward i fills slot i, so the list has to fit the four reward slots.
        for (int i = 0; i < rewardList.Count; ++i)
        {
            var reward = rewardList[i];
            rewardHelper[i].Invalidate(reward.reward, reward.count);
            rewardHelper[i].gameObject.SetActive(true);
        }

        rewardGrid.enabled = true;
        rewardGrid.Reposition();
    }
    #endregion

    #region Event Function
    /// <summary>
    /// Callback handed to AddUI in ShowPopup. It restores the game speed, which ShowPopup may have
    /// set to zero, and then hides the window.
    /// </summary>
    private void CloseEvent()
    {
        GameManager.Instance.RenewGameSpeed(true);
        windowObj.SetActive(false);
    }

    public void CloseButtonClick()
    {
        GameManager.Instance.BackUI();
    }
    

    public void StopButtonClick()
    {
        // Asks for confirmation first. Only a yes answer stops the repeat, refreshes the battle
        // button slot, sets showRepeatResultPopup and leaves through BackUI. A no answer leaves
        // the popup open and the game still paused.
        BasisPopupUIManager.Instance.selectWindow.ShowPopup(84931, isYes =>
        {
            if (isYes)
            {
                GameManager.Instance.StopStageRepeat(false, GameManager.AutoRepeatStopType.None);
                BattleUIManager.Instance.battleWindow.buttonSlot.Invalidate();

                GameManager.Instance.showRepeatResultPopup = true;
                GameManager.Instance.BackUI();
            }
        });
    }
    #endregion
}
