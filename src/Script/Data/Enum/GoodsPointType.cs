using System;
using UnityEngine;

namespace Script.Data.Enum
{
    /// <summary>
    /// 굿즈타입
    /// </summary>
    public enum GoodsPointType
    {
        /// <summary>
        /// None is 0, and the other members carry explicit ids with gaps between 49001 and 49070,
        /// so the values are not consecutive indices.
        /// </summary>
        None,
        Shekel = 49001,         // 샤켈
        Dia = 49002,             // 다이아
        Energe = 49003,         // 체력
        Honor = 49004,           // 명예
        FishingPoint = 49009,    // 낚시포인트
        GuildPoint = 49012,      // 길드포인트
        DungeonPoint = 49013,    // 던전포인트
        SocialPoint = 49014,     // 사교포인트
        OpenWorldPoint = 49070,  // 오픈월드 포인트
    }
}
