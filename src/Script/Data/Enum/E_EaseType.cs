using System;
using UnityEngine;

namespace Script.Data.Enum
{
    /// <summary>
    /// 이징 타입에 관한 정의 모음
    /// </summary>
    public enum E_EaseType
    {
        /// <summary>
        /// Sin is 0 and the default value, not Linear.
        /// </summary>
        Sin,
        Convex,
        Concave,
        Linear,
        easeInBack,
        easeOutBack,
        easeInSine,
        easeOutSine,
    }
}
