/*
 * World map entries whose values match their numbers: World_1 is 1, through World_7 at 7.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum WorldMapType
    {
        World_1 = 1,
        World_2,
        World_3,
        World_4,
        World_5,
        World_6,
        World_7
    }
}
