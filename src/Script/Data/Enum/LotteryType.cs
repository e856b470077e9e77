/*
 * Lottery kinds, common and premium, for heroes and equipment, valued 0 to 3.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum LotteryType
    {
        CommonHero,
        PremiumHero,
        CommonEquip,
        PremiumEquip
    }
}
