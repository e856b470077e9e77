/*
 * Inventory categories valued 0 to 2, with Hero as the default.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum InvenType
    {
        Hero,
        Pet,
        Equip,
    }
}
