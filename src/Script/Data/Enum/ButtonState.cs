/*
 * Button progress states. The enum has no access modifier, so it is internal.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Script.Data.Enum
{
    enum ButtonState
    {
        Ing,
        Get,
        Complete
    }
}
