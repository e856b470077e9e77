/*
 * Drop categories in which General is an alias of Seat3; both are 0.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum DropType
    {
        Seat3,
        Seat6,
        collect,
        Occupation,
        General = Seat3,
    }
}
