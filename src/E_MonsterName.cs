using UnityEngine;





/// <summary>
/// Explicit values start at 1, so zero names no monster.
/// </summary>
public enum E_MonsterName
{
    StoneElf = 1,   // 돌 요정
    Tarantula = 2,  // 거미 타조
    Tadoorkeeper = 3, // 문지기 타조
    WarRabbit = 4,    // 전쟁토끼
    Cactus = 5,     // 각시선인장
    Pung = 6,       // 펑치
}
