/*
 * Difficulty levels valued 0 to 3, with None as the default 0.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum BalanceType
    {
        None,
        Normal,
        Hard,
        Hell
    }
}
