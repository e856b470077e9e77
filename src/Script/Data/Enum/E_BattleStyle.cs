/*
 * Battle style roles numbered from 0; Speed, declared last, has value 4.
 */
using System;
using UnityEngine;

namespace Script.Data.Enum
{
    public enum E_BattleStyle
    {
        None,                   // 0 : 없음
        Assist,                 // 1 : 서포트
        Attack,                 // 2 : 공격
        Defence,                // 3 : 방어
        Speed,
    }
}
