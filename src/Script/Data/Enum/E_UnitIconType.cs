/*
 * Kinds of unit icon, valued 0 to 3 in declaration order.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum E_UnitIconType
    {
        Hero,
        Pet,
        Equipment,
        SystemItem
    }
}
