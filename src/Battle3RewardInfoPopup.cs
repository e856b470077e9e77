/*
 * Season reward info popup listing seven tiers, each with its icon, name, player count and two
 * reward icons. Init builds the seven slots from the Grid children and must run first. ShowWindow
 * registers the close handler and calls RenewWindow, which asks the server for per-tier player
 * counts and then redraws every slot. A tier missing from the reply shows a count of 0.
 */
using Script.Data.Enum;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UI.Helper;
using UnityEngine;
using UnityEngine.UI;

public class Battle3RewardInfoPopup : MonoBehaviour
{
    LocalizeHelper localHelper;
    Battle3RewardInfoPopup.TierRewardSlot[] rewardSlot = new Battle3RewardInfoPopup.TierRewardSlot[7];

    /// <summary>
    /// Caches one Grid row's widgets. Invalidate shows the first two entries of the PVP3_RANK
    /// reward whose id is the tier's numeric value.
    /// </summary>
    private class TierRewardSlot
    {
        public UISprite iconSpr;
        public UILabel nameLab;
        public UILabel countLab;
        public RewardIconHelper reward0;
        public RewardIconHelper reward1;

        public TierRewardSlot(Transform t)
        {
            iconSpr = t.Find("Icon").GetComponent<UISprite>();
            nameLab = t.Find("Name").GetComponent<UILabel>();
            countLab = t.Find("Count").GetComponent<UILabel>();
            reward0 = t.Find("Reward0").GetComponent<RewardIconHelper>();
            reward1 = t.Find("Reward1").GetComponent<RewardIconHelper>();
        }

        public void Invalidate(TierType tier, long count, LocalizeHelper lh)
        {
            nameLab.text = tier.GetTierName();
            countLab.text = string.Format("[FFBF80]{0}[-] {1}{2}", lh.GetWord(1), count, lh.GetWord(0));
            iconSpr.spriteName = tier.GetTierSpriteName();
            Reward reward = RewardDataHelper.Instance.GetReward(RewardCategoryType.PVP3_RANK, (int)tier);

            reward0.Invalidate(reward.rewardData[0], 0);
            reward1.Invalidate(reward.rewardData[1], 0);
        }
    }

    /// <summary>
    /// Player count per tier from the latest reply; cleared before each refill.
    /// </summary>
    Dictionary<TierType, long> tierUserDic = new Dictionary<TierType, long>();

    public void Init()
    {
        Transform t = transform;
        for (int i = 0; i < 7; ++i)
        {
            rewardSlot[i] = new TierRewardSlot(t.Find(string.Format("ScrollBg/Scroll/Grid/{0}", i)));
        }

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void ShowWindow()
    {
        gameObject.SetActive(true);
        NonCreateSingleton<GameManager>.Instance.AddUI(CloseEvent, false);
        RenewWindow();
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    public void RenewWindow()
    {
        // On failure the dictionary and the slots keep their previous contents. Add throws if the
        // reply lists the same tier twice.
        Protocol.PvPTierUserCount.Send(null, delegate (bool isSuccess, SFSObject sfsObject, Protocol code, ReturnCode rCode)
        {
            if (isSuccess)
            {
                tierUserDic.Clear();
                if (sfsObject.ContainsKey("1"))
                {
                    ISFSArray array = sfsObject.GetSFSArray("1");
                    for (int i = 0; i < array.Count; i++)
                    {
                        ISFSObject tierUser = array.GetSFSObject(i);
                        TierType tier = (TierType)tierUser.GetByte("1");
                        long count = tierUser.GetLong("2");
                        tierUserDic.Add(tier, count);
                    }
                }
                Invalidate();
            }
        });
    }

    /// <summary>
    /// Slots run from the highest tier down: slot 0 shows tier 7 and slot 6 shows tier 1, so i = 2
    /// gives tier 5.
    /// </summary>
    void Invalidate()
    {
        for (int i = 0; i < 7; ++i)
        {
            TierType tierType = (TierType)(7 - i);
            long count = 0;
            if (tierUserDic.ContainsKey(tierType))
                count = tierUserDic[tierType];

            rewardSlot[i].Invalidate((TierType)(7 - i), count, localHelper);
        }
    }

    /// <summary>
    /// Registered through AddUI in ShowWindow; CloseButtonClick goes through BackUI instead of
    /// hiding the popup directly.
    /// </summary>
    void CloseEvent()
    {
        HideWindow();
    }

    public void CloseButtonClick()
    {
        NonCreateSingleton<GameManager>.Instance.BackUI(true);
    }
}
