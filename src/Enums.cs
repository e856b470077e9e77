/// <summary>
/// Declares the integer-backed enumerations the program uses for tutorial steps, tabs, missions,
/// rewards, scenes, shops, skills and UI screens. None carries the Flags attribute or defines
/// methods. Every member is given an explicit value, so members can be reordered without changing
/// any number, while changing a number changes the meaning of every stored or compared integer.
/// Several enums start at 1 instead of 0, skip ranges, or list members out of numeric order. Those
/// choices affect default values, Enum.GetValues ordering and index-style use, and the notes on
/// each enum below say where.
/// </summary>
public enum IngameTutorialPart
{
    None = 0,
    Intro = 1,
    Stage1 = 2,
}

public enum InvenTab
{
    Summon = 0,
    HeroPiece = 1,
    ConSume = 2,
}

/// <summary>
/// Seven contiguous values from 0, so casting any int from 0 to 6 yields a named member.
/// </summary>
public enum LanguageType
{
    Korean = 0,
    English = 1,
    Taiwan = 2,
    Thailand = 3,
    Indonesia = 4,
    Japan = 5,
    China = 6,
}

public enum LoaingType
{
    Basic = 0,
    Simple = 1,
    Simple2 = 2,
}

public enum MailType
{
    Gift = 0,
    Honor = 1,
    Summon = 2,
    System = 3,
}

public enum MentType
{
    Die = 0,
    FirstSkill = 1,
    SecondSkill = 2,
}

/// <summary>
/// Numbering starts at 1, so a field of this type left at its default holds 0, which matches no
/// member: Enum.IsDefined returns false for it and ToString yields "0".
/// </summary>
public enum MissionGroup
{
    Daily = 1,
    Weekly = 2,
    Achievement = 3,
    Event = 4,
}

/// <summary>
/// Values are sparse and grouped, so arithmetic on them only holds inside a run. The stage and
/// Infinite runs below follow fixed formulas, while the earlier ids skip ranges such as 70111 to
/// 70200 and 70312 to 70315.
/// </summary>
public enum MissionID
{
    DungeonClearAdventure = 70101,
    DungeonClearDaily = 70102,
    StrengthHero = 70103,
    StrengthEquip = 70104,
    BuyKey = 70105,
    BuyHonor = 70106,
    BuyShop = 70107,
    GetItemLottery = 70108,
    GetItemGuildBook = 70109,
    GetItemFishing = 70110,
    CompleteMisstionDaily = 70201,
    DungeonPlayWorldBoss = 70202,
    DungeonWinBattle3 = 70203,
    DungeonWinBattle6 = 70204,
    CompoundHero = 70205,
    CompoundPet = 70206,
    CompoundEquip = 70207,
    TranscendHero = 70208,
    TranscendPet = 70209,
    Reputation = 70311,
    HeroMaxStrength = 70316,
    HeroMaxLevel = 70321,
    CountHeroTranscend = 70326,
    EquipMaxStrength = 70346,
    SystemLevel = 70351,
    TotalFightPoint = 70356,
    AdventureNormalStar = 70361,
    AdventureHardStar = 70371,
    GetItemLottery1 = 70381,
    GetItemGuildBook1 = 70391,
    GetItemFishing1 = 70401,
    BuyCoin = 70411,
    MissionWeekly = 70421,
    /// <summary>
    /// Normal stage ids follow 71100 + (chapter - 1) * 10 + stage for chapters 1 to 7 and stages 1
    /// to 10. For example, chapter 5 stage 3 gives 71100 + 40 + 3 = 71143, which is
    /// AdventureNormalStage5_3. Inputs outside those ranges give another member or no member, for
    /// example chapter 2 stage 0 gives 71110, which is AdventureNormalStage1_10.
    /// </summary>
    AdventureNormalStage1_1 = 71101,
    AdventureNormalStage1_2 = 71102,
    AdventureNormalStage1_3 = 71103,
    AdventureNormalStage1_4 = 71104,
    AdventureNormalStage1_5 = 71105,
    AdventureNormalStage1_6 = 71106,
    AdventureNormalStage1_7 = 71107,
    AdventureNormalStage1_8 = 71108,
    AdventureNormalStage1_9 = 71109,
    AdventureNormalStage1_10 = 71110,
    AdventureNormalStage2_1 = 71111,
    AdventureNormalStage2_2 = 71112,
    AdventureNormalStage2_3 = 71113,
    AdventureNormalStage2_4 = 71114,
    AdventureNormalStage2_5 = 71115,
    AdventureNormalStage2_6 = 71116,
    AdventureNormalStage2_7 = 71117,
    AdventureNormalStage2_8 = 71118,
    AdventureNormalStage2_9 = 71119,
    AdventureNormalStage2_10 = 71120,
    AdventureNormalStage3_1 = 71121,
    AdventureNormalStage3_2 = 71122,
    AdventureNormalStage3_3 = 71123,
    AdventureNormalStage3_4 = 71124,
    AdventureNormalStage3_5 = 71125,
    AdventureNormalStage3_6 = 71126,
    AdventureNormalStage3_7 = 71127,
    AdventureNormalStage3_8 = 71128,
    AdventureNormalStage3_9 = 71129,
    AdventureNormalStage3_10 = 71130,
    AdventureNormalStage4_1 = 71131,
    AdventureNormalStage4_2 = 71132,
    AdventureNormalStage4_3 = 71133,
    AdventureNormalStage4_4 = 71134,
    AdventureNormalStage4_5 = 71135,
    AdventureNormalStage4_6 = 71136,
    AdventureNormalStage4_7 = 71137,
    AdventureNormalStage4_8 = 71138,
    AdventureNormalStage4_9 = 71139,
    AdventureNormalStage4_10 = 71140,
    AdventureNormalStage5_1 = 71141,
    AdventureNormalStage5_2 = 71142,
    AdventureNormalStage5_3 = 71143,
    AdventureNormalStage5_4 = 71144,
    AdventureNormalStage5_5 = 71145,
    AdventureNormalStage5_6 = 71146,
    AdventureNormalStage5_7 = 71147,
    AdventureNormalStage5_8 = 71148,
    AdventureNormalStage5_9 = 71149,
    AdventureNormalStage5_10 = 71150,
    AdventureNormalStage6_1 = 71151,
    AdventureNormalStage6_2 = 71152,
    AdventureNormalStage6_3 = 71153,
    AdventureNormalStage6_4 = 71154,
    AdventureNormalStage6_5 = 71155,
    AdventureNormalStage6_6 = 71156,
    AdventureNormalStage6_7 = 71157,
    AdventureNormalStage6_8 = 71158,
    AdventureNormalStage6_9 = 71159,
    AdventureNormalStage6_10 = 71160,
    AdventureNormalStage7_1 = 71161,
    AdventureNormalStage7_2 = 71162,
    AdventureNormalStage7_3 = 71163,
    AdventureNormalStage7_4 = 71164,
    AdventureNormalStage7_5 = 71165,
    AdventureNormalStage7_6 = 71166,
    AdventureNormalStage7_7 = 71167,
    AdventureNormalStage7_8 = 71168,
    AdventureNormalStage7_9 = 71169,
    AdventureNormalStage7_10 = 71170,
    /// <summary>
    /// Hard stage ids use the same layout offset to 71200, so chapter 2 stage 10 gives 71200 + 10 +
    /// 10 = 71220, which is AdventureHardStage2_10.
    /// </summary>
    AdventureHardStage1_1 = 71201,
    AdventureHardStage1_2 = 71202,
    AdventureHardStage1_3 = 71203,
    AdventureHardStage1_4 = 71204,
    AdventureHardStage1_5 = 71205,
    AdventureHardStage1_6 = 71206,
    AdventureHardStage1_7 = 71207,
    AdventureHardStage1_8 = 71208,
    AdventureHardStage1_9 = 71209,
    AdventureHardStage1_10 = 71210,
    AdventureHardStage2_1 = 71211,
    AdventureHardStage2_2 = 71212,
    AdventureHardStage2_3 = 71213,
    AdventureHardStage2_4 = 71214,
    AdventureHardStage2_5 = 71215,
    AdventureHardStage2_6 = 71216,
    AdventureHardStage2_7 = 71217,
    AdventureHardStage2_8 = 71218,
    AdventureHardStage2_9 = 71219,
    AdventureHardStage2_10 = 71220,
    AdventureHardStage3_1 = 71221,
    AdventureHardStage3_2 = 71222,
    AdventureHardStage3_3 = 71223,
    AdventureHardStage3_4 = 71224,
    AdventureHardStage3_5 = 71225,
    AdventureHardStage3_6 = 71226,
    AdventureHardStage3_7 = 71227,
    AdventureHardStage3_8 = 71228,
    AdventureHardStage3_9 = 71229,
    AdventureHardStage3_10 = 71230,
    AdventureHardStage4_1 = 71231,
    AdventureHardStage4_2 = 71232,
    AdventureHardStage4_3 = 71233,
    AdventureHardStage4_4 = 71234,
    AdventureHardStage4_5 = 71235,
    AdventureHardStage4_6 = 71236,
    AdventureHardStage4_7 = 71237,
    AdventureHardStage4_8 = 71238,
    AdventureHardStage4_9 = 71239,
    AdventureHardStage4_10 = 71240,
    AdventureHardStage5_1 = 71241,
    AdventureHardStage5_2 = 71242,
    AdventureHardStage5_3 = 71243,
    AdventureHardStage5_4 = 71244,
    AdventureHardStage5_5 = 71245,
    AdventureHardStage5_6 = 71246,
    AdventureHardStage5_7 = 71247,
    AdventureHardStage5_8 = 71248,
    AdventureHardStage5_9 = 71249,
    AdventureHardStage5_10 = 71250,
    AdventureHardStage6_1 = 71251,
    AdventureHardStage6_2 = 71252,
    AdventureHardStage6_3 = 71253,
    AdventureHardStage6_4 = 71254,
    AdventureHardStage6_5 = 71255,
    AdventureHardStage6_6 = 71256,
    AdventureHardStage6_7 = 71257,
    AdventureHardStage6_8 = 71258,
    AdventureHardStage6_9 = 71259,
    AdventureHardStage6_10 = 71260,
    AdventureHardStage7_1 = 71261,
    AdventureHardStage7_2 = 71262,
    AdventureHardStage7_3 = 71263,
    AdventureHardStage7_4 = 71264,
    AdventureHardStage7_5 = 71265,
    AdventureHardStage7_6 = 71266,
    AdventureHardStage7_7 = 71267,
    AdventureHardStage7_8 = 71268,
    AdventureHardStage7_9 = 71269,
    AdventureHardStage7_10 = 71270,
    /// <summary>
    /// Each InfiniteLvN equals 71300 + N / 10, so InfiniteLv70 is 71300 + 7 = 71307.
    /// </summary>
    InfiniteLv10 = 71301,
    InfiniteLv20 = 71302,
    InfiniteLv30 = 71303,
    InfiniteLv40 = 71304,
    InfiniteLv50 = 71305,
    InfiniteLv60 = 71306,
    InfiniteLv70 = 71307,
    InfiniteLv80 = 71308,
    InfiniteLv90 = 71309,
    InfiniteLv100 = 71310,
    UseRubby = 71401,
    UseCoin = 71501,
}

public enum MissionType
{
    DungeonClear = 0,
    DungeonPlay = 1,
    Strength = 2,
    Buy = 3,
    Send = 4,
    GetItem = 5,
    Compound = 6,
    Complete = 7,
    /// <summary>
    /// Count is an ordinary member with value 8, not the number of members; members continue to
    /// StageClearHard at 13, so it cannot serve as a loop bound over this enum.
    /// </summary>
    Count = 8,
    DungeonWin = 9,
    Transcend = 10,
    Achieve = 11,
    Use = 12,
    StageClearHard = 13,
}

/// <summary>
/// Starts at 1, so an unassigned field reads 0, which names no state.
/// </summary>
public enum MonsterAIState
{
    RespawnWait = 1,
    GiveUp = 2,
    Stun = 3,
    Idle = 4,
    Chase = 5,
    AttackCheck = 6,
    Attack = 7,
}

/// <summary>
/// Values run 1 to 10 without gaps; 0 is not a member, so a default value is undefined.
/// </summary>
public enum MonsterType
{
    Monster = 1,
    EliteMonster = 2,
    StageBoss = 3,
    EliteBoss = 4,
    WorldBoss = 5,
    NPC = 6,
    ChapterBoss = 7,
    Tower = 8,
    Gate = 9,
    OpenWorldBoss = 10,
}

public enum MultiDungeonZoneType
{
    HeroSpawn = 1,
    MonsterSpawn = 2,
    Battle = 3,
}

/// <summary>
/// Unknown is 0, so a default-initialized value reads as Unknown rather than Mine or Other.
/// </summary>
public enum MultiUnitType
{
    Unknown = 0,
    Mine = 1,
    Other = 2,
}

public enum ObtainPopupType
{
    Summon = 0,
    Obtain = 1,
    Upgrade = 2,
    Evolution = 3,
    Synthesis = 4,
    Transcend = 5,
    LevelTranscend = 6,
}

public enum ObtainTargetType
{
    Hero = 0,
    Pet = 1,
    Equipment = 2,
}

public enum OccupationTab
{
    Hero = 0,
    Pet = 1,
}

/// <summary>
/// Normal chapters take 0 to 6 and hard chapters 7 to 13 in the same chapter order, so a hard value
/// equals the same chapter's normal value plus 7: Chapter3Normal is 2, and 2 + 7 = 9 is
/// Chapter3Hard.
/// </summary>
public enum OccupationType
{
    Chapter1Normal = 0,
    Chapter2Normal = 1,
    Chapter3Normal = 2,
    Chapter4Normal = 3,
    Chapter5Normal = 4,
    Chapter6Normal = 5,
    Chapter7Normal = 6,
    Chapter1Hard = 7,
    Chapter2Hard = 8,
    Chapter3Hard = 9,
    Chapter4Hard = 10,
    Chapter5Hard = 11,
    Chapter6Hard = 12,
    Chapter7Hard = 13,
}

public enum OnUIType
{
    None = 0,
    WorldMap = 1,
    Infinity = 2,
    Week = 3,
    Hero = 4,
    Challenge = 5,
    Siege = 6,
    Combat3 = 7,
    Combat6 = 8,
    Daily = 9,
    Void = 10,
    WorldBoss = 11,
    GuildBattle = 12,
    GuildDungeon = 13,
    Diary = 14,
    Shop_Equip = 15,
    NextStage = 16,
    Quest = 17,
    Summon = 18,
    Equipment = 19,
    Pet = 20,
}

public enum OpenWorldAutoMovePoint
{
    None = 0,
    Quest = 1,
    NPC_Shop = 2,
    NPC_HeroChange = 3,
    NPC_Quest = 4,
    Boss = 5,
}

public enum OptionType
{
    BGM = 0,
    EffectSound = 1,
    VoiceSound = 2,
    ScreenSleep = 3,
    PushAlarm = 4,
    EventAlarm = 5,
    BattleAlarm = 6,
    FriendBattle = 7,
}

public enum PackageTab
{
    Shiltzs = 0,
    Four = 1,
    HiPass = 2,
    Contact = 3,
    Equipment = 4,
}

public enum PlayerType
{
    Player = 0,
    Friend = 1,
    SiegeFriend = 2,
}

/// <summary>
/// Runs 1 to 27 without gaps; the default 0 is not a member.
/// </summary>
public enum QuestType
{
    Tutorial = 1,
    HeroUpgrade = 2,
    HeroTranscend = 3,
    HeroSummon = 4,
    Battle3 = 5,
    Battle6 = 6,
    Siege = 7,
    Fishing = 8,
    InfinityTower = 9,
    SkillUpgrade = 10,
    OpenWorld = 11,
    WeekDungeon = 12,
    WorldBoss = 13,
    EquipUpgrade = 14,
    EquipEvolution = 15,
    EquipObtain = 16,
    PetEvolution = 17,
    Stage = 18,
    StageClear = 19,
    Enter_Normal = 20,
    Enter_Hard = 21,
    Occup_Normal = 22,
    Occup_Hard = 23,
    ClassBuff = 24,
    ElementBuff = 25,
    DailyDungeon = 26,
    OpenWorldQuest = 27,
}

/// <summary>
/// Values 7 and 8 are unused, so Ranking at 9 does not follow FinalAttack at 6; stepping through
/// these by adding 1 lands on undefined values.
/// </summary>
public enum RankingRewardContentType
{
    Battle3 = 1,
    Battle5 = 2,
    WorldBoss = 3,
    Join = 4,
    Kill = 5,
    FinalAttack = 6,
    Ranking = 9,
}

public enum ReConnectionState
{
    None = 0,
    LobbyTown = 1,
    GuildTown = 2,
}

/// <summary>
/// None is 1, not 0, so a field of this type at its default holds 0 and does not compare equal to
/// None.
/// </summary>
public enum RepeatType
{
    None = 1,
    Repeat = 2,
    Create = 3,
}

/// <summary>
/// Numbers 3, 4 and 20 are unused, so this enum cannot be walked by counting up from 0;
/// Enum.GetValues returns only the declared members.
/// </summary>
public enum RewardCategoryType
{
    None = 0,
    Explore = 1,
    Dispatch = 2,
    GuildEndow = 5,
    LineInvite = 6,
    DailyMission = 7,
    WeeklyMission = 8,
    WorldBossJoin = 9,
    GuildDungeonIndividualRank = 10,
    GuildDungeonRank = 11,
    WorldBossRank = 12,
    PVP3_RANK = 13,
    GuildDungeon30 = 14,
    OpenWorldBossRank = 15,
    LevelUp = 16,
    FirstCharge = 17,
    BlutoothInvite = 18,
    GuildAttendance = 19,
    Stage = 21,
    Dungeon = 22,
    InfinityTower = 23,
    WeeklyDungeon = 24,
    VIPAchieve = 25,
    VIPDaily = 26,
    SeasonRank = 27,
    Tutorial = 28,
    SevenReward = 29,
    MapClear = 30,
}

public enum RewardContents
{
    Dungeon_Daily = 1,
    Dungeon_Infinite = 2,
    Battle3 = 3,
    Dungeon_Siege = 4,
    Guild = 5,
    Battle6 = 6,
}

/// <summary>
/// Values 17 to 19 and 22 to 99 are unused; AllItem at 100 sits apart from the rest.
/// </summary>
public enum RewardDataType
{
    None = 0,
    Hero = 1,
    Hero_Piece = 2,
    Pet = 3,
    Equipment = 4,
    Item = 5,
    Segel = 6,
    Ruby = 7,
    Key = 8,
    Honer = 9,
    Exp = 10,
    Fishing = 11,
    GuildPoint = 12,
    BattlePoint = 13,
    SocialPoint = 14,
    OpenWorldPoint = 15,
    Reputation = 16,
    WebRuby = 20,
    WebVipExp = 21,
    AllItem = 100,
}

public enum RewardType
{
    None = 0,
    Reputation = 1,
    ContentsOpen = 2,
    Etc = 3,
}

public enum RushType
{
    None = 0,
    Pass = 1,
    Push = 2,
}

/// <summary>
/// Values run 0 to 42 without gaps in declaration order, so the integer can index a 43-entry table
/// built in the same order.
/// </summary>
public enum SceneType
{
    Intro = 0,
    Fish = 1,
    Lobby = 2,
    Lobby_Town_RE = 3,
    guildtown_RE = 4,
    Chapter1 = 5,
    Chapter2 = 6,
    Chapter3 = 7,
    Chapter4 = 8,
    Chapter5 = 9,
    Chapter6 = 10,
    Chapter7 = 11,
    openworld_2 = 12,
    openworld_Lv1 = 13,
    openworld_Lv2 = 14,
    openworld_Lv3 = 15,
    openworld_Lv4 = 16,
    TestMap = 17,
    Battle3 = 18,
    Battle6 = 19,
    GuildBattle = 20,
    FriendBattle = 21,
    SiegeAttack = 22,
    Infinite_AttackWave = 23,
    World_Ome = 24,
    Dungeon_DarkLab = 25,
    Dungeon_IceStone = 26,
    Dungeon_Shrine = 27,
    Dungeon_SkyTower = 28,
    WeeK_AttackWave = 29,
    WeeK_EndureWave = 30,
    WeeK_GetCoin = 31,
    WeeK_GuardNPC = 32,
    WeeK_HoldTime = 33,
    WeeK_KillBoss = 34,
    WeeK_TimeAttack = 35,
    GuildDungeon_Lv1 = 36,
    GuildDungeon_Lv2 = 37,
    GuildDungeon_Lv3 = 38,
    openworld00_1 = 39,
    openworld00_2 = 40,
    openworld00_3 = 41,
    openworld00_4 = 42,
}

/// <summary>
/// Hero2 is 1, Hero3 is 2 and Hero1 is 4, so numeric order does not follow the digits in the names;
/// there is no member at 0.
/// </summary>
public enum SelectIconType
{
    Hero2 = 1,
    Hero3 = 2,
    Pet = 3,
    Hero1 = 4,
    Skill1 = 5,
    Skill2 = 6,
    Auto = 7,
    Summon = 8,
    FreeSummon = 9,
    PlaySummon = 10,
    OkSummon = 11,
    BackSummon = 12,
    CloseSummon = 13,
    Hero = 14,
    PlaySummonMoney = 15,
    UI_Hero = 16,
    UI_Hero2 = 17,
    UI_HeroBack2 = 18,
    UI_HeroSlot = 19,
    UI_Leader = 20,
    UI_LeaderOk = 21,
    UI_Dissolve = 22,
    UI_DissolveOk = 23,
    UI_HeroClose = 24,
    UI_WorldMap = 25,
    UI_WorldMapClick = 26,
    UI_WorldMapHelp = 27,
    UI_WorldMapHelpOk = 28,
    UI_WorldMapStart = 29,
    UI_Post = 30,
    UI_PostOk = 31,
    UI_PostClose = 32,
    UI_Town = 33,
    UI_HeroSelect = 34,
    UI_HeroStrength = 35,
    UI_Equipment = 36,
    UI_EquipmentStrength = 37,
    UI_SupportHero = 38,
}

/// <summary>
/// Starts at 1, so the default 0 is none of the three states.
/// </summary>
public enum ServerConfusionType
{
    Smooth = 1,
    Confusion = 2,
    Saturation = 3,
}

public enum ServerStateType
{
    CheckOut = 0,
    InnerOpen = 1,
    OuterOpen = 2,
}

/// <summary>
/// Members are declared out of numeric order; Enum.GetValues sorts by value, so it yields Equip (1)
/// first and Sponser (101) last, and 15 to 99 are unused.
/// </summary>
public enum ShopType
{
    Guild = 4,
    Dungeon = 2,
    Social = 3,
    Fishing = 5,
    Equip = 1,
    GuildGiving = 6,
    Energy = 7,
    Honor = 8,
    Shekel = 9,
    Upgrade = 10,
    Pet = 11,
    OpenWorld = 12,
    Etc = 13,
    Charm = 14,
    RubyShop = 100,
    Sponser = 101,
}

/// <summary>
/// Declared out of order but covering 0 to 8 without gaps; Enum.GetValues returns None, Buff,
/// Damage, DeBuff, Heal, Repeat, TeamBuff, Curse, BuffDuration. The values are not powers of two,
/// so combining members with | does not give distinct sets.
/// </summary>
public enum SkillTag
{
    None = 0,
    Damage = 2,
    Curse = 7,
    Heal = 4,
    Buff = 1,
    DeBuff = 3,
    TeamBuff = 6,
    Repeat = 5,
    BuffDuration = 8,
}

/// <summary>
/// Assist is 1 and Attack 2 despite the declaration order; 0 is not a member.
/// </summary>
public enum SkillType
{
    Attack = 2,
    Assist = 1,
    Passive = 3,
    Combo = 4,
    NotAvoid = 5,
}

public enum Sort
{
    GradeUp = 0,
    GradeDown = 1,
    LevelUp = 2,
    LevelDown = 3,
    StrengthUp = 4,
    StrengthDown = 5,
}

public enum SpecialAttackTarget
{
    Random_Hero = 1,
    Random_Land = 2,
    Random_Point = 3,
}

public enum SpecialAttackType
{
    Select = 1,
    MonsterCreate = 2,
    Line = 3,
    Dash = 4,
    MoveEffect = 5,
}

public enum SpecialShopTab
{
    SpecialShop = 0,
    SpoonShop = 1,
}

public enum StageEventName
{
    MoveTo = 0,
    Move_Portal = 1,
    NPC = 2,
    Hero = 3,
    Boss = 4,
    BattleStart = 5,
    CutScene_Portal = 6,
    CutScene_Move = 7,
    /// <summary>
    /// Idle_Point is an alias with the same value 0 as MoveTo, so comparisons cannot tell them
    /// apart and a switch may list only one of them as a case. Enum.ToString or GetName for 0 may
    /// return either name.
    /// </summary>
    Idle_Point = MoveTo,
}

public enum StageEventType
{
    Move = 0,
    Hero = 1,
    Talk = 2,
    Battle = 3,
}

public enum StageState
{
    Move = 0,
    Battle = 1,
}

public enum SystemChatType
{
    None = 0,
    Fish = 1,
    Item = 2,
}

/// <summary>
/// Values run 0 to 18 without gaps in declaration order, so the integer can index a 19-entry array
/// kept in the same order.
/// </summary>
public enum SystemParam
{
    HeroGradeValue1 = 0,
    EquipmentGradeValue1 = 1,
    HitAttValue1 = 2,
    HitAttValue2 = 3,
    HitAttValue3 = 4,
    CriticalValue1 = 5,
    HeroAttValue1 = 6,
    HeroAttValue2 = 7,
    CriticalDamageValue1 = 8,
    AbsorbHpValue1 = 9,
    DebuffTimeValue1 = 10,
    MoveSpeedValue1 = 11,
    SkillCoolTimeValue1 = 12,
    FightPointValue_HP = 13,
    FightPointValue_Att = 14,
    FightPointValue_Dex = 15,
    FightPointValue_Hit = 16,
    FightPointValue_Avoid = 17,
    FightPointValue_Speed = 18,
}

public enum TalkEventType
{
    NPC = 0,
    Hero = 1,
    Boss = 2,
}

/// <summary>
/// Tiers run 1 to 7 in declaration order, so a tier listed later compares greater with &lt; and
/// &gt;; 0 is not a member.
/// </summary>
public enum TierType
{
    Beginner = 1,
    Bronse = 2,
    Silver = 3,
    Gold = 4,
    Diamond = 5,
    Master = 6,
    Challenger = 7,
}

public enum TownHUDType
{
    None = 0,
    Player = 1,
    NPC = 2,
}

/// <summary>
/// Values run 0 to 13 without gaps in declaration order, with Init at 0 as the default.
/// </summary>
public enum UITutorialActionType
{
    Init = 0,
    SetActiveToolTip = 1,
    ClickArea = 2,
    NextTutorial = 3,
    DragHero = 4,
    WaitClear = 5,
    EndTutorial = 6,
    WaitObtain = 7,
    ShowArea = 8,
    HideArea = 9,
    DragPet = 10,
    HoldTime = 11,
    ShortcutHold = 12,
    SetActiveMask = 13,
}

public enum UITutorialAnchorType
{
    Center = 0,
    Top = 1,
    Bottom = 2,
}

public enum UITutorialHintAnchorType
{
    TopLeft = 0,
    TopRight = 1,
    BottomLeft = 2,
    BottomRight = 3,
}

/// <summary>
/// Values 10 to 19 are unused between Begin_Tutorial_Completed and Challge_Day, and None is 99
/// rather than 0. A default value of 0 therefore reads as Tutorial_Complete_1, not None.
/// </summary>
public enum UITutorialPart
{
    Tutorial_Complete_1 = 0,
    Hero_Summon_1 = 1,
    Hero_Summon_2 = 2,
    Adventure_Mode_1 = 3,
    Adventure_Mode_2 = 4,
    Adventure_Mode_3 = 5,
    Hero_Consolidation_1 = 6,
    Hero_Consolidation_2 = 7,
    Mail_1 = 8,
    Begin_Tutorial_Completed = 9,
    Challge_Day = 20,
    Challge_Daily = 21,
    Challge_Infinite = 22,
    Battle3 = 23,
    Battle6 = 24,
    Collection = 25,
    Piece = 26,
    Dispatch = 27,
    Training = 28,
    Exchange = 29,
    EquipUpgrade = 30,
    PetEvolution = 31,
    FomationFive = 32,
    JobBuff = 33,
    PropertyBuff = 34,
    SkillBuff = 35,
    Fish = 36,
    OpenWorld = 37,
    None = 99,
}

public enum UITutorialToolTipPivotType
{
    None = 0,
    Middle = 1,
    Top = 2,
    NPCTalk = 3,
    Up = 4,
}

/// <summary>
/// Values run 0 to 44 without gaps; Inventory (37) and Inven (38) are distinct members and do not
/// compare equal.
/// </summary>
public enum UIType
{
    None = 0,
    Seat3 = 1,
    Seat6 = 2,
    Mission = 3,
    GuideBook = 4,
    Equipment = 5,
    Guild = 6,
    Summon = 7,
    SummonGate = 8,
    WorldMap = 9,
    WeekDungeon = 10,
    Infinity = 11,
    Siege = 12,
    DailyDungeon = 13,
    Combat3 = 14,
    Combat6 = 15,
    WorldBoss = 16,
    ChallengeMode = 17,
    FriendShip = 18,
    Fishing = 19,
    DailyBonus = 20,
    OnlineReward = 21,
    Combi = 22,
    GuildTown = 23,
    PointShop = 24,
    RubyShop = 25,
    GuildDungeon = 26,
    Event = 27,
    RankingBoard = 28,
    Dispatch = 29,
    Exploration = 30,
    Training = 31,
    SecretShop = 32,
    FirstPayment = 33,
    HeroSummon = 34,
    Party = 35,
    GuildHero = 36,
    Inventory = 37,
    Inven = 38,
    Bonus = 39,
    Package = 40,
    SpecialShop = 41,
    RubyPackage = 42,
    Marble = 43,
    Openworld = 44,
}

public enum UnGuildTab
{
    Recommend = 0,
    Search = 1,
    Create = 2,
}

public enum UniWebViewOrientation
{
    Portrait = 0,
    LandScape = 1,
}

public enum UniWebViewTransitionEdge
{
    None = 0,
    Top = 1,
    Left = 2,
    Bottom = 3,
    Right = 4,
}

/// <summary>
/// Values run 0 to 10 without gaps in declaration order.
/// </summary>
public enum UnitLists
{
    Seat3 = 0,
    Seat6 = 1,
    Consolidation = 2,
    Synthesis = 3,
    Evolution = 4,
    CombiHero = 5,
    GuildHero = 6,
    Dispatch = 7,
    Exploration = 8,
    Training = 9,
    BustLimit = 10,
}
