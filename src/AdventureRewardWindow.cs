/*
 * Shows a reward popup with up to four icon slots. One ShowWindow overload takes reward item infos
 * plus an optional experience amount; the other takes simple reward data. Each overload caches the
 * slot components on its first call, registers CloseEvent with the GameManager UI stack, stores
 * the callback, fills the slots and activates the window. CloseEvent hides the window and runs the
 * stored callback, if one was given. ConfirmButton only calls BackUI.
 */
using System;
using UI.Helper;
using UnityEngine;

public class AdventureRewardWindow : MonoBehaviour
{
    private Action CallBack;
    private LocalizeHelper localHelper;
    private bool isInit = false;
    /// <summary>
    /// Holds exactly four slots, found as children "Reward/0" to "Reward/3". Both ShowWindow
    /// overloads loop over these four, so any entries past the fourth are never shown.
    /// </summary>
    private RewardIconHelper[] rewardSlot = new RewardIconHelper[4];

    /// <summary>
    /// Guarded by isInit, so the child lookups and the localization run once, even though every
    /// ShowWindow call enters here.
    /// </summary>
    private void Init()
    {
        if (isInit)
            return;

        isInit = true;

        Transform thisTransform = this.transform;
        for (int i = 0; i < 4; ++i)
            rewardSlot[i] = thisTransform.Find(string.Format("Reward/{0}", i)).GetComponent<RewardIconHelper>();

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow(RewardItemInfo[] item, int exp = 0, Action callbak = null)
    {
        NonCreateSingleton<SoundManager>.Instance.PlayEffect("Sound_Popup", 1f, false, false, false);

        Init();
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);

        // Replaced on every show, and may be null; CloseEvent checks for null before calling it.
        CallBack = callbak;

        // Example: two items and exp 150 give slot 0 and slot 1 the items, slot 2 the experience,
        // and slot 3 hidden.
        for (int i = 0; i < 4; ++i)
        {
            if (i < item.Length)
            {
                rewardSlot[i].gameObject.SetActive(true);
                rewardSlot[i].Invalidate(item[i].itemId, item[i].count);
            }
            else if (exp > 0)
            {
                rewardSlot[i].gameObject.SetActive(true);
                rewardSlot[i].Invalidate(49005, exp, false);
                // Zeroing exp makes the experience entry take only the first free slot after the
                // items.
                exp = 0;
            }
            else
                rewardSlot[i].gameObject.SetActive(false);
        }

        this.gameObject.SetActive(true);
    }

    public void ShowWindow(RewardSimpleData[] rewards, Action callbak = null)
    {
        Init();
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);

        CallBack = callbak;

        for (int i = 0; i < 4; ++i)
        {
            if (i < rewards.Length)
            {
                rewardSlot[i].gameObject.SetActive(true);
                rewardSlot[i].Invalidate(rewards[i].rewardId, rewards[i].count);
            }
            else
                rewardSlot[i].gameObject.SetActive(false);
        }

        this.gameObject.SetActive(true);
    }

    public void ConfirmButton()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }

    private void CloseEvent()
    {
        this.gameObject.SetActive(false);

        if (CallBack != null)
            CallBack();
    }
}
