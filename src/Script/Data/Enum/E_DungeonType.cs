/*
 * Dungeon modes with explicit numbers, so declaration order is not value order. Stored integers
 * map by value, and reordering these lines changes nothing.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum E_DungeonType
    {
        None = 0,               // 0 일반
        KillBoss = 5,           // 5 : 킬보스
        AttackWave = 1,         // 1 : 무한던전
        HoldTime = 4,           // 4 : 홀드타임
        TimeAttack = 6,
        EndureWave = 2,         // 2 : 버티기타입
        GuardNPC = 3,           // 3 : NPC 지키기
        GetCoin = 7,
    }
}
