/*
 * Reputation categories whose values follow declaration order, starting from None at 0.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    /// <summary>
    /// 명성 타입
    /// </summary>
    public enum E_RepuType
    {
        None,              // 0
        Stat,              // 1
        /// <summary>
        /// Each GetCoinChapter member's value is its chapter number plus one; for example, Chapter1
        /// is 2.
        /// </summary>
        GetCoinChapter1,   // 2
        GetCoinChapter2,   // 3
        GetCoinChapter3,   // 4
        GetCoinChapter4,   // 5
        GetCoinChapter5,   // 6
        GetCoinChapter6,   // 7
        GetCoinChapter7,   // 8
        HeroLevelUpPoint,  // 9
        SystemLevelUpPoint,// 10
        OpenWorldPoint,    // 11
    }
}
