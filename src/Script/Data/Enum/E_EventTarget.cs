using System;

namespace Script.Data.Enum
{
    /// <summary>
    /// Player is 0, so it is the default target.
    /// </summary>
    public enum E_EventTarget
    {
        Player,      // 플레이어
        Boss,        // 보스
        Center,      // 중앙 (IDLE타입은 쓰임)
    }
}
