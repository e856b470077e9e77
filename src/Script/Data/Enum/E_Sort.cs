using System;
using UnityEngine;

namespace Script.Data.Enum
{
    /// <summary>
    /// 정렬에 대한 전체 정의 모음
    /// </summary>
    public enum E_Sort
    {
        /// <summary>
        /// Each criterion has an Up/Down pair, and GradeUp is 0 and the default.
        /// </summary>
        GradeUp,
        GradeDown,
        LevelUp,
        LevelDown
    }
}
