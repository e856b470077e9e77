using System;
using UnityEngine;

namespace Script.Data.Enum
{
    /// <summary>
    /// None is 0, so an unset element reads as None rather than Att_Fire.
    /// </summary>
    public enum E_ElementType
    {
        None,       // 없음    
        Att_Fire,   // 화
        Att_Ice,    // 수
        Att_Light,  // 광
        Att_Nature, // 목
        Att_Dark    // 암
    }

}
