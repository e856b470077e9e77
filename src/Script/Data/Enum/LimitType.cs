/*
 * Limit kinds valued 1 to 3, so a default value of 0 matches no member.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum LimitType
    {
        Infinity = 1,
        BuyCount,
        Oder
    }
}
