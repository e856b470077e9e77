/*
 * Stat kinds valued from None at 0 to AttackSpeed at 12; Non is an alias of None.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum E_StatType
    {
        None,
        Att,
        Avoid,
        CooltimeReduction,
        DebuffReduction,
        Dex,
        Element,
        Hit,
        HP,
        MoveSpeed,
        SkillAttack,
        Speed,
        AttackSpeed,
        Non = None,
    }
}
