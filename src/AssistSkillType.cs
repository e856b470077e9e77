/// <summary>
/// Values are explicit and listed out of numeric order: Buff is 1 and AntiDebuff is 9.
/// </summary>
public enum AssistSkillType
{
    None = 0,       //지원이 없음. apply_unit 이 0이면 대상 공격일 수도 있다.
    Heal = 4,       //운쵸
    Recovery = 6,   //알데바란 
    Cure = 3,       //린 
    Buff = 1,       //로나
    Cooltime = 2,   //쉬라즈
    Protect = 5,    //사랑이 
    Sandbag = 8,    //시넨,
    Sacrifice = 7,  //차하르
    AntiDebuff = 9, //알빅 화관+대회 선수권 우승 3성 보너스. 버프 대상에게 디버프 상쇄에 필요한 Way가 있다면 버프 제거함.
}
