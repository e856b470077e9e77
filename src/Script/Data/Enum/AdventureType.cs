/*
 * Lists adventure kinds and their progress states; NONE is an alias that shares None's value of 0.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum AdventureType
    {
        None,
        Dispatch,
        Exploration,
        Training,
        Occupation,
        NONE = None,
    }

    public enum AdventureState
    {
        Can,
        Ing,
        Complete
    }
}
