/// <summary>
/// Implicit values run from None 0 to AttackSpeed 12. Inserting a member earlier renumbers
/// AttackSpeed.
/// </summary>
public enum BuffSkillType
{
    None,               //버프 없다.
    Att,                //물공/마공/방공
    Avoid,              //회피
    CooltimeReduction,  //쿨타임
    DebuffReduction,    //디버프 지속시간 감소
    Dex,                //기교
    Element,            //속성
    Hit,                //명중
    Hp,                 //체력
    MoveSpeed,          //이속
    SkillAttack,        //스공
    Speed,              //기민
    AttackSpeed,        //공속
}
