using UnityEngine;

/// <summary>
/// Clear is 0, so an unset value reads as Clear.
/// </summary>
public enum E_CheatingState
{
    /// <summary>
    /// 문제 없음
    /// </summary>
    Clear,

    /// <summary>
    /// 루팅
    /// </summary>
    Root,

    /// <summary>
    /// 변조
    /// </summary>
    Cheat,
}
