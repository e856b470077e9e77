/*
 * Shows one sponsor level's purchase package: its level, four reward icons, raw and discounted
 * prices, and six localized bonus lines. Invalidate fills all of it from a VIP record after
 * calling Awake, whose flag lets the child lookup run only once, whichever caller comes first.
 */
using UnityEngine;
using UI.Helper;
using Script.Data.Enum;

public class SponsorBonusSlot : MonoBehaviour
{
    //==================================================
    // enum, struct

    //==================================================
    // delegate, event

    //==================================================
    // public

    //==================================================
    // private

    #region member
    LocalizeHelper localHelper;
    VIP vip;
    UILabel levelLab;

    RewardIconHelper[] rewardIcon = new RewardIconHelper[4];
    GoodPointSlot[] goodPoint = new GoodPointSlot[2];
    UILabel[] bonusLab = new UILabel[6];

    GameObject buttonMask;
    #endregion

    bool awake;

    //==================================================
    // MonoBehaviour Event

    //==================================================
    // as member func

    void Awake()
    {
        // Unity does not call Awake on an inactive object until it activates, so Invalidate may be
        // the first caller.
        if (awake) { return; }
        awake = true;

        var tr = transform;
        levelLab = tr.Find("Level").GetComponent<UILabel>();
        for (int i = 0; i < 4; i++)
        {
            rewardIcon[i] = tr.Find(string.Format("Reward/{0}", i)).GetComponent<RewardIconHelper>();
        }
        for (int i = 0; i < 2; i++)
        {
            goodPoint[i] = tr.Find(string.Format("GoodPoints/{0}", i)).GetComponent<GoodPointSlot>();
        }
        for (int i = 0; i < 6; i++)
        {
            // The children are named "BonusLabel 0" to "BonusLabel 5", with a space rather than a
            // path separator.
            bonusLab[i] = tr.Find(string.Format("BonusLabel {0}", i)).GetComponent<UILabel>();
        }

        buttonMask = tr.Find("BuyButton/Mask").gameObject;

        localHelper = GetComponent<LocalizeHelper>();
        localHelper.Localize();
    }

    public void Invalidate(VIP _v)
    {
        Awake();
        vip = _v;
        levelLab.text = string.Format("Lv.{0}", vip.level);
        for (int i = 0; i < 4; i++)
        {
            // buyIndex and buyCount must each hold at least four entries, paired by position.
            rewardIcon[i].Invalidate(vip.buyIndex[i], vip.buyCount[i]);
        }
        // Both prices use the Dia point type: slot 0 shows rawPrice and slot 1 shows
        // discountPrice.
        goodPoint[0].Invalidate((int)GoodsPointType.Dia, vip.rawPrice);
        goodPoint[1].Invalidate((int)GoodsPointType.Dia, vip.discountPrice);

        // Each localized word is a format template that takes one value, in order: key, honor,
        // coin, summon cool time, fishing cool time and free reset count.
        bonusLab[0].text = string.Format(localHelper.GetWord(0), vip.addKey);
        bonusLab[1].text = string.Format(localHelper.GetWord(1), vip.addHonor);
        bonusLab[2].text = string.Format(localHelper.GetWord(2), vip.addCoin);
        // Divided by 60 twice, so 7200 shows as 2.
        bonusLab[3].text = string.Format(localHelper.GetWord(3), vip.summonCoolTime / 60 / 60);
        bonusLab[4].text = string.Format(localHelper.GetWord(4), vip.fishingCoolTime);
        bonusLab[5].text = string.Format(localHelper.GetWord(5), vip.shopFreeResetCount);
    }
}
