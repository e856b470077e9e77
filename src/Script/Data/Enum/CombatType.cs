using System;
using UnityEngine;

namespace Script.Data.Enum
{
    /// <summary>
    /// 3人전투인지 6인전투인지
    /// </summary>
    public enum CombatType
    {
        /// <summary>
        /// Combat3 is 0 and the default value, and Combat6 is 1.
        /// </summary>
        Combat3,
        Combat6
    }
}
