/// <summary>
/// Data 에셋 신규 DB에서 경로가 가져옴.
/// </summary>
public enum DebuffType
 {
     None,
     AirBind,
     Bleeding,
     Burn,
     IceBind,
     Jump,
     KnockBack,
     LandBind,
     Paralyze,
     Petrification,
     Poison,
     Pull,
     Shock,
     Sleep,
     Stun,
     AntiBuff,      //버프 제거 및 버프 불가능 상태 만들기
     /// <summary>
     /// Immune is pinned to 98, so Die follows as 99. AntiBuff stays at 15.
     /// </summary>
     Immune = 98,   //디버프 저항. 스킬 무시 상태
     Die,           //즉사.
    Null = None,
 }
