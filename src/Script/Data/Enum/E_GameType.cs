using System;

namespace Script.Data.Enum
{
    // 게임타입 스토리 , 던전
    public enum E_GameType
    {
        /// <summary>
        /// Story is 0 and the default value, and Dungeon is 1.
        /// </summary>
        Story,      // 스토리
        Dungeon,     // 던전
        Stage = Story,
    }
}
