/*
 * Equipment slots numbered in declaration order. None is 10, not 0, while Helmet and Sub1 are
 * aliases of Head (0) and Access (3).
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum E_EquipmentParts
    {
        Head,
        Body,
        Weapon,
        Access,
        Wing,
        Relic_Defence,
        Relic_Attack,
        Relic_Support,
        Relic,
        All,
        None,
        Helmet = Head,
        Sub1 = Access,
    }
}
