/// <summary>
/// Lists 28 clip kinds valued by position from 0 to 27: Attack1 is 2, Skill1 through Skill7 are 5
/// to 11, Combo is 27.
/// </summary>
public enum AnimationClipType
{
    Idle,
    Run,
    Attack1,
    Attack2,
    Attack3,
    Skill1,
    Skill2,
    Skill3,
    Skill4,
    Skill5,
    Skill6,
    Skill7,
    Die,
    Damage,
    Clear,
    Sleep,
    Stop,
    Charge,
    BossSkill,
    Special1,
    Special2,
    Special3,
    Special4,
    TownSleep,
    FishingIdle,
    FishingStart,
    FishingEnd,
    Combo,
}
