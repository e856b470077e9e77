/// <summary>
/// Values are implicit: Idle is 0 and SpecialAttack is 5. Reordering changes every later value.
/// </summary>
public enum AIState
{
    Idle,
    Move,
    Attack,
    Skill,
    Combo, //콤보공격
    SpecialAttack, //히어로보스 전용 필살기 (롯보 첫타공격)
}
