// skilldata.csv attack_type 용
public enum AttackSkillType
{
    /// <summary>
    /// Numbers are explicit and not in declared order: Rush is 3 and Pet is 6.
    /// </summary>
    None = 0,       //공격스킬이 아님. apply_debuff 이런게 있을수도 있음.
    Border = 1,     //공격 범위 중심.
    Projectile = 2, //발사체.
    Target = 5,     //목표지점.
    MoveAttack = 7, //캐릭터가 이동하면서 공격.
    Rush = 3,       //적을 통과하여 이동. 돌진
    Pet = 6,        //앵무새 스킬
    Spawn = 4,      //소환수를 소환함.
    BossRush = 8,   //보스 돌진 스킬로 돌진전에 일정간격 워닝 마크 뿌려줌
    NextSkill = 9,  //연결 스킬
}
