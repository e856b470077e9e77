using UnityEngine;

/// <summary>
/// Explicit numbers run 1 to 35 with no gaps, and LOGIN jumps to 100. Zero matches no event, so an
/// unset field holds none of these.
/// </summary>
public enum GameEventType
{
    Stroy_Hero_Exp      = 1,    // 스토리 : 히어로 경험치
    Stroy_User_Exp      = 2,    // 스토리 : 유저 경험치
    Story_Reward        = 3,    // 스토리 : 처치보상

    Hero_Upgrade        = 4,    // 히어로 레벨업
    Hero_Evolution      = 5,    // 히어로 성장
    Hero_Trans          = 6,    // 히어로 변신

    Pet_Upgrade         = 7,    // 펫 레벨업
    Pet_Evolution       = 8,    // 펫 진화
    Pet_Trans           = 9,    // 펫 변신

    Equip_Upgrade       = 10,   // 장비 레벨업
    Equip_Evolution     = 11,   // 장비 강화

    Fishing_Point       = 12,   // 낚시 결과 획득
    
    Guild_Donation_Discount = 13,   // 길드 기여 할인
    Guild_Donation_Reward   = 14,   // 길드 기여 보상 유물

    Daily_Dungeon_Reward    = 15,   // 일일 던전
    Week_Dungeon_Reward     = 16,   // 주간 던전
    Siege_Reward            = 17,   // 공방전
    Battle3_Reward          = 18,   // 3vs3 PVP
    /// <summary>
    /// Battle5_Reward is 19, while DungeonStyle uses the name Battle6 for the five-versus-five
    /// mode.
    /// </summary>
    Battle5_Reward          = 19,   // 5vs5 PVP
    WorldBoss_Reward        = 20,   // 월드보스
    GuildBattle_Reward      = 21,   // 길드 레이드
    GuildDungeon_Reward     = 22,   // 길드 던전
    FriendBattle_Reward     = 23,   // 친선전 3vs3
    
    Marble                  = 24,   // 가챠 돌리기

    KeyBuy                  = 25,   // 열쇠 구매
    HonorBuy                = 26,   // 명예 구매
    ShekelBuy               = 27,   // 셰켈 구매

    HeroSummon              = 28,   // 히어로 소환
    EquipSummon             = 29,   // 장비 소환

    /// <summary>
    /// 패스 구매
    /// </summary>
    PAYMENT_TRADE = 30,
    /// <summary>
    /// 루비 충전
    /// </summary>
    RUBY_CHARGE = 31,
    /// <summary>
    /// 루비 사용
    /// </summary>
    RUBY_USE = 32,
    /// <summary>
    /// 광고 시청
    /// </summary>
    BUY_SPONSOR = 33,
    /// <summary>
    /// 친구초대
    /// </summary>
    MAKE_FRIENDS = 34,
    /// <summary>
    /// 전체 패스 활성화
    /// </summary>
    RUBY_2X = 35,

    /// <summary>
    /// 로그인
    /// </summary>
    LOGIN                   = 100,
}
