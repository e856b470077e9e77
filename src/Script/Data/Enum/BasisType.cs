/*
 * Defines a fixed set of named game settings, each carrying a numeric key, a label, a DataUnit and
 * a flag saying whether it holds several sub-values, and reads their current values through
 * BasisDataHelper.Instance. Each static field builds one entry through the constructor, which
 * hands the key and label to the EnhancedEnum base, and GetByKey later finds an entry by key
 * through that same base. The typed getters check three things in order before reading anything.
 * First, the requested type must match the entry's DataUnit. Second, the shared helper instance
 * must exist. Only then do they pick the helper overload with or without a sequence index,
 * according to HasDetail. On a unit mismatch or a missing helper they return a default value
 * instead of throwing.
 */
namespace Script.Data.Enum
{
    #region BasisType EnumType

    /// <summary>
    /// Entries are class instances rather than enum members, so each one can carry a unit and a
    /// detail flag next to the key and label kept by the generic base. The base is generic over
    /// this class, so its lookups come back already typed as BasisType.
    /// </summary>
    public class BasisType : EnhancedEnum.EnumBaseType<BasisType>
    {
        /// <summary>
        /// Decides which getter yields a real value. GetInt needs INTEGER, GetFloat needs PERMILLE,
        /// GetBool needs BOOLEAN and GetString needs STRING. Every other getter returns its default
        /// for this entry.
        /// </summary>
        public readonly DataUnit Data_Unit;   //단위 값.
        /// <summary>
        /// When true, the getters pass their seq argument on to the helper, so one entry can stand
        /// for several values. When false, seq is dropped and the single-value overload is used, so
        /// any index the caller passes has no effect.
        /// </summary>
        public readonly bool HasDetail;  //서브 목록 있음 여부 


        /// <summary>
        /// The key and label go to the base type. The unit and detail flag land in readonly fields,
        /// so an entry's type and shape are fixed from the moment its static field is created and
        /// cannot change afterwards.
        /// </summary>
        public BasisType(int key, string value, DataUnit dataUnit, bool hasDetail) : base(key, value)
        {
            Data_Unit = dataUnit;
            HasDetail = hasDetail;
        }

        /// <summary>
        /// Looks an entry up by its numeric key through the EnhancedEnum base.
        /// </summary>
        // Runs the field initializers before GetByKey is first called, so every key is registered.
        static BasisType()
        {
        }

        /// <summary>
        /// Returns whatever the base lookup gives for the key. Keys in this file are not
        /// contiguous: 184, 186 to 188, 190 to 192 and 221 to 230 have no entry. So a caller
        /// passing an arbitrary number can hit a key that has no entry, and what comes back in that
        /// case is decided by the base lookup.
        /// </summary>
        public static BasisType GetByKey(int key)
        {
            return GetBaseByKey(key);
        }

        /// <summary>
        /// Forwards to the unit's own IsInteger, so whether a given unit counts as integer is
        /// decided inside DataUnit. GetInt does not consult this property: it still accepts only
        /// DataUnit.INTEGER, whatever this returns.
        /// </summary>
        public bool IsInteger { get { return Data_Unit.IsInteger; } }

        /// <summary>
        /// seq defaults to -1. That is the value that reaches the helper when a detail entry is
        /// read without an index, while for a plain entry it is simply dropped. The method returns
        /// false both for a non-BOOLEAN entry and for a missing helper, so a false result cannot
        /// tell a stored false from a read that never happened.
        /// </summary>
        public bool GetBool(int seq = -1)
        {
            // The unit check runs before the helper check, so a call with the wrong type returns
            // its default without touching BasisDataHelper at all.
            if (this.Data_Unit != DataUnit.BOOLEAN)
                return false;

            // BasisDataHelper.Instance can be null. Testing it here turns an early call into a
            // default result rather than a null dereference on the next line.
            if (BasisDataHelper.Instance == null)
                return false;

            // HasDetail picks the overload. For example, calling GetBool(2) on a detail entry
            // passes 2 to the helper as seq, while the same call on a plain entry asks for its
            // single value and the 2 is unused.
            return HasDetail ? BasisDataHelper.Instance.GetBool(this, seq) : BasisDataHelper.Instance.GetBool(this);
        }

        /// <summary>
        /// Uses the same guard order as GetBool. The two guard exits return string.Empty rather
        /// than null, but a value that does come from the helper is returned exactly as the helper
        /// gives it.
        /// </summary>
        public string GetString(int seq = -1)
        {
            if (this.Data_Unit != DataUnit.STRING)
                return string.Empty;

            if (BasisDataHelper.Instance == null)
                return string.Empty;

            return HasDetail ? BasisDataHelper.Instance.GetString(this, seq) : BasisDataHelper.Instance.GetString(this);
        }

        /// <summary>
        /// Only INTEGER entries pass the first check. A PERMILLE entry such as HERO_LEVEL_HP
        /// returns 0 here even though the helper holds an integer for it, so those entries are read
        /// with GetFloat. A missing helper also yields 0, which cannot be told apart from a stored
        /// zero.
        /// </summary>
        public int GetInt(int seq = -1)
        {
            if (this.Data_Unit != DataUnit.INTEGER)
                return 0;

            if (BasisDataHelper.Instance == null)
                return 0;

            // GUILD_MEMBER_MAX has HasDetail true, so GetInt(seq) forwards seq to the helper.
            // KEY_COOLTIME has it false, so GetInt() and GetInt(5) both ask the helper for the
            // same single value.
            return HasDetail ? BasisDataHelper.Instance.GetInt(this, seq) : BasisDataHelper.Instance.GetInt(this);
        }

        /// <summary>
        /// Reads permille entries as fractions. The raw number comes from the helper's GetInt
        /// overloads, not from a float read, and is then scaled by 0.001. For example, a stored
        /// 1500 returns 1.5f and a stored 25 returns about 0.025f. Entries of any other unit,
        /// INTEGER included, give 0f, and a missing helper also gives 0f.
        /// </summary>
        public float GetFloat(int seq = -1)
        {
            // Starts at 0f so that both guard exits and the final return share one variable and
            // one default.
            float value = 0f;

            if (this.Data_Unit != DataUnit.PERMILLE)
                return value;

            if (BasisDataHelper.Instance == null)
                return value;

            // The int from the helper converts implicitly to float here. Magnitudes above
            // 16,777,216 may not convert exactly, because a float holds 24 bits of precision.
            value = HasDetail ? BasisDataHelper.Instance.GetInt(this, seq) : BasisDataHelper.Instance.GetInt(this);
            // 0.001f is not exactly representable as a float, so the product can differ from the
            // decimal fraction in its last bits. For example, 250 gives a value very close to, but
            // not necessarily equal to, 0.25f, so comparisons against fixed constants should allow
            // a small tolerance.
            return value * 0.001f;

        }


        /// <summary>
        /// From here on, each entry is created during type initialization in the order it appears
        /// in the source. The first argument is the key looked up by GetByKey and the second is the
        /// label handed to the base. Most entries are single INTEGER values, read with GetInt() and
        /// no index.
        /// </summary>
        public static BasisType BASIS_INIT_KEY = new BasisType(1, "초기 보유 열쇠", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_HONOR = new BasisType(2, "초기 보유 명예", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_SHEKEL = new BasisType(3, "초기 지급 세겔", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_RUBY = new BasisType(4, "초기 지급 루비", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_VIP_LEVEL_POINT = new BasisType(5, "초기 VIP 레벨 포인트", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_BATTLE_3 = new BasisType(6, "3:3 랭킹점수 초기값", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_BATTLE_6 = new BasisType(7, "6:6 랭킹점수 초기값", DataUnit.INTEGER, false);
        public static BasisType HERO_INVEN_MAX = new BasisType(8, "영웅 인벤토리 최대값", DataUnit.INTEGER, false);
        public static BasisType EQUIP_INVEN_MAX = new BasisType(9, "장비 인벤토리 최대값", DataUnit.INTEGER, false);
        public static BasisType KEY_COOLTIME = new BasisType(10, "열쇠 1개 회복시간", DataUnit.INTEGER, false);
        public static BasisType HONOR_COOLTIME = new BasisType(11, "명예 1 회복시간", DataUnit.INTEGER, false);
        public static BasisType RUBY_MAX = new BasisType(12, "최대 소지 루비", DataUnit.INTEGER, false);
        public static BasisType SHEKEL_MAX = new BasisType(13, "최대 소지 세겔", DataUnit.INTEGER, false);
        public static BasisType ITEM_MAX = new BasisType(14, "최대 소지 아이템 개수", DataUnit.INTEGER, false);
        public static BasisType HONOR_MAX = new BasisType(15, "최대 소지 명예", DataUnit.INTEGER, false);
        public static BasisType ACTION_POINT_MAX = new BasisType(16, "최대 소지 당근", DataUnit.INTEGER, false);
        public static BasisType SOCIAL_POINT_MAX = new BasisType(17, "최대 소지 소셜포인트", DataUnit.INTEGER, false);
        public static BasisType BATTLE_POINT_MAX = new BasisType(18, "최대 소지 전투공헌도", DataUnit.INTEGER, false);
        public static BasisType GUILD_POINT_MAX = new BasisType(19, "최대 소지 길드공헌도", DataUnit.INTEGER, false);
        public static BasisType FISHING_POINT_MAX = new BasisType(20, "최대 소지 낚시포인트", DataUnit.INTEGER, false);
        public static BasisType OPEN_WORLD_POINT_MAX = new BasisType(21, "최대 소지 오픈월드포인트", DataUnit.INTEGER, false);
        public static BasisType GUILD_MEMBER_HONOR_TRADE_COOLTIME = new BasisType(22, "길드원 명예 거래 쿨타임", DataUnit.INTEGER, false);
        public static BasisType FRIEND_HONOR_TRADE_COOLTIME = new BasisType(23, "친구 명예거래 쿨타임", DataUnit.INTEGER, false);
        public static BasisType FRIEND_STAGE_HELP_COOLTIME = new BasisType(24, "친구 일반 스테이지 도움 쿨타임", DataUnit.INTEGER, false);
        public static BasisType HERO_UPGRADE_MAX = new BasisType(25, "영웅 최대 강화 횟수", DataUnit.INTEGER, false);
        /// <summary>
        /// The first entry with HasDetail true. Its values are read with GetInt(seq), and a call
        /// without an index sends -1 to the helper as seq.
        /// </summary>
        public static BasisType HERO_UPGRADE_EXP = new BasisType(26, "영웅 강화 필요 경험치", DataUnit.INTEGER, true);
        public static BasisType KEY_UPATE_LIMIT_MAX = new BasisType(27, "키 최대 충전 개수", DataUnit.INTEGER, false);
        public static BasisType HONOR_UPATE_LIMIT_MAX = new BasisType(28, "명예 최대 충전 개수", DataUnit.INTEGER, false);
        public static BasisType FISHING_DELAY = new BasisType(29, "낚시 쿨타임 (초)", DataUnit.INTEGER, false);
        public static BasisType MARBLE_BUY_RUBY = new BasisType(30, "마블 소모 루비", DataUnit.INTEGER, false);
        public static BasisType ATTENDANCE_RESET_TIME = new BasisType(31, "낚시 딜레이", DataUnit.INTEGER, false);
        public static BasisType MARBLE_FREE_COUNT = new BasisType(32, "마델린마블 무료횟수", DataUnit.INTEGER, false);
        public static BasisType MARBLE_PLAY_MAX = new BasisType(33, "마델린마블 도전가능", DataUnit.INTEGER, false);
        /// <summary>
        /// A detail entry, so a single key holds a set of values selected by seq rather than one
        /// number.
        /// </summary>
        public static BasisType CONTENTS_OPEN_LEVEL = new BasisType(34, "오픈레벨 컨텐츠", DataUnit.INTEGER, true);
        public static BasisType GUILD_REJOIN_LIMIT_TIME = new BasisType(35, "길드 재 가입 제한시간", DataUnit.INTEGER, false);
        public static BasisType GUILD_RECREAT_LIMIT_TIME = new BasisType(36, "길드 재 생성 제한시간", DataUnit.INTEGER, false);
        /// <summary>
        /// Also a detail entry: GetInt() without an argument passes seq -1, not the single-value
        /// overload used by its plain neighbours.
        /// </summary>
        public static BasisType GUILD_MEMBER_MAX = new BasisType(37, "길드최대 인원", DataUnit.INTEGER, true);
        public static BasisType GUILD_EMBLEM_MAX = new BasisType(38, "길드엠블럼 개수", DataUnit.INTEGER, false);
        public static BasisType GUILD_DONATE_MAX = new BasisType(39, "길드 기부 최대 횟수", DataUnit.INTEGER, false);
        public static BasisType GUILD_REQUEST_LIMIT = new BasisType(40, "길드신청 제한", DataUnit.INTEGER, false);
        public static BasisType GUILD_CREAT_SHEKEL = new BasisType(41, "길드생성 소비 세겔", DataUnit.INTEGER, false);
        public static BasisType GUILD_BATTLE_PLAY_MAX = new BasisType(42, "길드전 하루 입장", DataUnit.INTEGER, false);
        public static BasisType GUILD_BATTLE_WIN_POINT = new BasisType(43, "길드전승리 점수", DataUnit.INTEGER, false);
        public static BasisType GUILD_BATTLE_WIN_LEVEL_POINT = new BasisType(44, "길드전승리 레벨포인트", DataUnit.INTEGER, false);
        public static BasisType GUILD_BATTLE_LOSE_POINT = new BasisType(45, "길드전패배 점수", DataUnit.INTEGER, false);
        public static BasisType GUILD_BATTLE_LOSE_LEVEL_POINT = new BasisType(46, "길드전패배 레벨포인트", DataUnit.INTEGER, false);
        public static BasisType GUILD_DUNGEON_FREE_PLAY_NUM = new BasisType(47, "길드던전하루 무료입장", DataUnit.INTEGER, false);
        public static BasisType GUILD_DUNGEON_POINT_MAX = new BasisType(48, "길드던전 플레이 최대 점수", DataUnit.INTEGER, false);
        public static BasisType PET_INVEN_MAX = new BasisType(49, "초기 펫 인벤 개수", DataUnit.INTEGER, false);
        public static BasisType GUILD_DONATION_POINT = new BasisType(50, "길드 기부", DataUnit.INTEGER, true);
        public static BasisType GUILD_MAX_LEVEL = new BasisType(51, "길드 최대 레벨", DataUnit.INTEGER, false);
        /// <summary>
        /// One of the guild detail entries, read by index through GetInt(seq).
        /// </summary>
        public static BasisType GUILD_LEVELUP_NEED_POINT = new BasisType(52, "길드레벨업 필요 포인트", DataUnit.INTEGER, true);

        /// <summary>
        /// The six HERO_BASE_ entries are INTEGER detail entries read with GetInt(seq). The
        /// HERO_LEVEL_, HERO_STRENHTH_ and HERO_TRANSCEND_ groups below cover the same six stats
        /// but are PERMILLE, so they are read with GetFloat(seq) instead.
        /// </summary>
        public static BasisType HERO_BASE_HP = new BasisType(53, "영웅타입별 기본 체력", DataUnit.INTEGER, true);
        public static BasisType HERO_BASE_DEX = new BasisType(54, "영웅타입별 기본 민첩", DataUnit.INTEGER, true);
        public static BasisType HERO_BASE_ATT = new BasisType(55, "영웅타입별 기본 공격", DataUnit.INTEGER, true);
        public static BasisType HERO_BASE_HIT = new BasisType(56, "영웅타입별 기본 명중", DataUnit.INTEGER, true);
        public static BasisType HERO_BASE_AVOID = new BasisType(57, "영웅타입별 기본 회피", DataUnit.INTEGER, true);
        public static BasisType HERO_BASE_SPEED = new BasisType(58, "영웅타입별 기본 속도", DataUnit.INTEGER, true);

        /// <summary>
        /// PERMILLE detail entries: only GetFloat(seq) returns their value. For example, a stored
        /// 120 for HERO_LEVEL_ATT comes back as about 0.12f, while GetInt on the same entry returns
        /// 0.
        /// </summary>
        public static BasisType HERO_LEVEL_HP = new BasisType(59, "영웅타입별 레벨업 증가 체력", DataUnit.PERMILLE, true);
        public static BasisType HERO_LEVEL_DEX = new BasisType(60, "영웅타입별 레벨업 증가 민첩", DataUnit.PERMILLE, true);
        public static BasisType HERO_LEVEL_ATT = new BasisType(61, "영웅타입별 레벨업 증가 공격", DataUnit.PERMILLE, true);
        public static BasisType HERO_LEVEL_HIT = new BasisType(62, "영웅타입별 레벨업 증가 명중", DataUnit.PERMILLE, true);
        public static BasisType HERO_LEVEL_AVOID = new BasisType(63, "영웅타입별 레벨업 증가 회피", DataUnit.PERMILLE, true);
        public static BasisType HERO_LEVEL_SPEED = new BasisType(64, "영웅타입별 레벨업 증가 속도", DataUnit.PERMILLE, true);

        /// <summary>
        /// Same shape as the HERO_LEVEL_ group: PERMILLE with detail, so values are scaled by 0.001
        /// and selected by seq.
        /// </summary>
        public static BasisType HERO_STRENHTH_HP = new BasisType(65, "영웅타입별 강화 증가 체력", DataUnit.PERMILLE, true);
        public static BasisType HERO_STRENHTH_DEX = new BasisType(66, "영웅타입별 강화 증가 민첩", DataUnit.PERMILLE, true);
        public static BasisType HERO_STRENHTH_ATT = new BasisType(67, "영웅타입별 강화 증가 공격", DataUnit.PERMILLE, true);
        public static BasisType HERO_STRENHTH_HIT = new BasisType(68, "영웅타입별 강화 증가 명중", DataUnit.PERMILLE, true);
        public static BasisType HERO_STRENHTH_AVOID = new BasisType(69, "영웅타입별 강화 증가 회피", DataUnit.PERMILLE, true);
        public static BasisType HERO_STRENHTH_SPEED = new BasisType(70, "영웅타입별 강화 증가 속도", DataUnit.PERMILLE, true);

        /// <summary>
        /// The last PERMILLE group in the file. Each of its six entries reads through
        /// GetFloat(seq), and GetInt on any of them returns 0.
        /// </summary>
        public static BasisType HERO_TRANSCEND_HP = new BasisType(71, "영웅타입별 초월 증가 체력", DataUnit.PERMILLE, true);
        public static BasisType HERO_TRANSCEND_DEX = new BasisType(72, "영웅타입별 초월 증가 민첩", DataUnit.PERMILLE, true);
        public static BasisType HERO_TRANSCEND_ATT = new BasisType(73, "영웅타입별 초월 증가 공격", DataUnit.PERMILLE, true);
        public static BasisType HERO_TRANSCEND_HIT = new BasisType(74, "영웅타입별 초월 증가 명중", DataUnit.PERMILLE, true);
        public static BasisType HERO_TRANSCEND_AVOID = new BasisType(75, "영웅타입별 초월 증가 회피", DataUnit.PERMILLE, true);
        public static BasisType HERO_TRANSCEND_SPEED = new BasisType(76, "영웅타입별 초월 증가 속도", DataUnit.PERMILLE, true);

        /// <summary>
        /// Plain INTEGER entries, so each key maps to one value and any seq argument is ignored.
        /// </summary>
        public static BasisType NORMAL_REVIVE_POINT = new BasisType(77, "거점 부활 소비 포인트", DataUnit.INTEGER, false);
        public static BasisType QUICK_REVIVE_POINT = new BasisType(78, "즉시 부활 소비 루비", DataUnit.INTEGER, false);
        public static BasisType ALL_REVIVE_POINT = new BasisType(79, "전체 부활 소비 루비", DataUnit.INTEGER, false);

        /// <summary>
        /// Three single-value shop entries read with GetInt().
        /// </summary>
        public static BasisType SHOP_RESET_FREE_NUM = new BasisType(80, "상점 리스트 초기화 무료 회수", DataUnit.INTEGER, false);
        public static BasisType SHOP_MAX_RESET_NUM = new BasisType(81, "상점 리스트 최대 초기화 회수", DataUnit.INTEGER, false);
        public static BasisType SHOP_RESET_BUY_PRICE = new BasisType(82, "상점 리스트 초기화 소비 루비", DataUnit.INTEGER, false);

        /// <summary>
        /// The label marks a time, but GetInt returns the raw stored integer, so any conversion to
        /// a duration happens outside this class.
        /// </summary>
        public static BasisType OPENWORLD_REVIVE_DURATION = new BasisType(83, "오픈월드 부활 대기시간", DataUnit.INTEGER, false);
        public static BasisType SEAL_FISHING_POINT_COST = new BasisType(84, "물개 낚시 포인트 가격", DataUnit.INTEGER, false);

        public static BasisType COMMON_EQUIP_SUMMON_BUY_PRICE = new BasisType(85, "일반 장비 소환 소비 세겔", DataUnit.INTEGER, false);
        public static BasisType PREMIUM_EQUIP_SUMMON_BUY_PRICE = new BasisType(86, "고급 장비 소환 소비 루비", DataUnit.INTEGER, false);

        public static BasisType COMMON_HERO_SUMMON_FREE_COOLTIME = new BasisType(87, "일반 영웅 1회 소환 무료 시간", DataUnit.INTEGER, false);
        public static BasisType PREMIUM_HERO_SUMMON_FREE_COOLTIME = new BasisType(88, "고급 영웅 1회 소환 무료 시간", DataUnit.INTEGER, false);

        /// <summary>
        /// The label names minutes. The stored integer is returned unchanged, so whoever reads it
        /// applies the unit.
        /// </summary>
        public static BasisType WORLD_BOSS_PROGRESS_TIME = new BasisType(89, "월드보스 진행시간(분)", DataUnit.INTEGER, false);
        /// <summary>
        /// A detail entry, so each value is read by seq, unlike the single-value progress time
        /// above it.
        /// </summary>
        public static BasisType WORLD_BOSS_OPEN_TIME = new BasisType(90, "월드보스 오픈시간", DataUnit.INTEGER, true);
        public static BasisType UNIT_MAX_LEVEL = new BasisType(91, "영웅 & 펫 최대 레벨", DataUnit.INTEGER, false);
        public static BasisType USER_MAX_LEVEL = new BasisType(92, "유저 최대 레벨", DataUnit.INTEGER, false);
        public static BasisType FRIEND_MAX = new BasisType(93, "최대 친구 수", DataUnit.INTEGER, false);
        public static BasisType SECRET_SHOP_PROGRESS_TIME = new BasisType(94, "암시장 시간 (분)", DataUnit.INTEGER, false);
        /// <summary>
        /// A detail entry read by seq, like WORLD_BOSS_OPEN_TIME.
        /// </summary>
        public static BasisType SECRET_SHOP_OPEN_TIME = new BasisType(95, "암시장 오픈시간", DataUnit.INTEGER, true);

        public static BasisType UNIT_MAX_GRADE = new BasisType(96, "영웅 & 펫 최대 등급", DataUnit.INTEGER, false);

        public static BasisType WIN_3v3_POINT = new BasisType(97, "3v3 승리 점수", DataUnit.INTEGER, false);
        public static BasisType LOSE_3v3_POINT = new BasisType(98, "3v3 패배 점수", DataUnit.INTEGER, false);
        public static BasisType INIT_3v3_POINT = new BasisType(99, "3v3 기본 점수", DataUnit.INTEGER, false);
        /// <summary>
        /// The label names seconds, and GetInt hands back the raw number without conversion.
        /// </summary>
        public static BasisType REFIL_3v3_KEY_TIME = new BasisType(100, "3v3 충전 시간(초)", DataUnit.INTEGER, false);
        public static BasisType MAX_3v3_FREE_KEY = new BasisType(101, "3v3 최대 충전 키", DataUnit.INTEGER, false);
        public static BasisType BALNCE_3v3_MATHCH = new BasisType(102, "3v3 랜덤매칭 난이도", DataUnit.INTEGER, false);
        /// <summary>
        /// Detail entry. DAILY_DUNGEON_ENDURE_TIME further down is also a detail entry and is read
        /// the same way.
        /// </summary>
        public static BasisType DAILY_DUNGEON_START_TIME = new BasisType(103, "매일던전 시작시간", DataUnit.INTEGER, true);

        public static BasisType BASIS_INIT_EVOLUTION = new BasisType(104, "진화석", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_CONQUER = new BasisType(105, "소탕권", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_BAIT = new BasisType(106, "미끼", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_FISHING_POINT = new BasisType(107, "낚시 숙련도", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_GUILD_POINT = new BasisType(108, "길드 공헌도", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_BATTLE_POINT = new BasisType(109, "전투 공헌도", DataUnit.INTEGER, false);
        public static BasisType BASIS_INIT_SOCIAL_POINT = new BasisType(110, "소셜 포인트", DataUnit.INTEGER, false);
        public static BasisType DAILY_DUNGEON_ENDURE_TIME = new BasisType(111, "매일던전 지속시간", DataUnit.INTEGER, true);

        public static BasisType MAX_3v3_WINNING_STREAK_POINT = new BasisType(112, "3v3 최대 연승 보너스", DataUnit.INTEGER, false);
        public static BasisType BATTLE6_FREE_COUNT = new BasisType(113, "6v6 일일 무료회수", DataUnit.INTEGER, false);

        public static BasisType COMBI_UNEQUIP_SHCEL = new BasisType(114, "조합버프 해제 소비 세겔", DataUnit.INTEGER, false);
        public static BasisType MAP_CLEAR_SPOON_LIMIT = new BasisType(115, "맵 클리어 보상 스푼레벨 제한", DataUnit.INTEGER, false);
        /// <summary>
        /// The two training cost entries are detail entries, so each cost is fetched with
        /// GetInt(seq).
        /// </summary>
        public static BasisType TRAINING_REQ_SEGEL = new BasisType(116, "훈련 필요 재화 (세겔)", DataUnit.INTEGER, true);
        public static BasisType TRAINING_REQ_SCROLL = new BasisType(117, "훈련 필요 재화 (훈련서)", DataUnit.INTEGER, true);

        public static BasisType TRAINING_PROBABILITY = new BasisType(118, "훈련 성공 확률", DataUnit.INTEGER, true);
        public static BasisType DISPATCH_INSTANTLY_COMPLETE_RUBY = new BasisType(119, "탐험 즉시 완료 기준 루비 (시간당)", DataUnit.INTEGER, false);

        /// <summary>
        /// Detail entry read by seq, as are INVENTORY_ADD_RUBY, INVENTORY_MAX and
        /// INVENTORY_ADD_COUNT below.
        /// </summary>
        public static BasisType INVENTORY_SATART_RUBY = new BasisType(120, "인벤토리 증가 최초 금액 (루비)", DataUnit.INTEGER, true);
        public static BasisType WORLDBOSS_BUY_RUBY = new BasisType(121, "월드 보스 입장 소비 루비", DataUnit.INTEGER, false);
        public static BasisType WORLDBOSS_ENTER_DILAY = new BasisType(122, "월드 보스 입장 대기 시간 (초)", DataUnit.INTEGER, false);
        public static BasisType MARBLE_ROUND_RUBY = new BasisType(123, "마블 완주 보상 루비", DataUnit.INTEGER, true);

        public static BasisType INVENTORY_ADD_RUBY = new BasisType(124, "인벤토리 증가 추가 금액 (루비)", DataUnit.INTEGER, true);
        public static BasisType INVENTORY_MAX = new BasisType(125, "인벤토리 최대 개수", DataUnit.INTEGER, true);
        public static BasisType INVENTORY_ADD_COUNT = new BasisType(126, "인벤토리 증가 개수", DataUnit.INTEGER, true);
        public static BasisType GUILD_CONTRIBUTE_BUY_GOODS = new BasisType(127, "길드 기부 소비재화", DataUnit.INTEGER, true);
        public static BasisType GUILD_CONTRIBUTE_REWARD = new BasisType(128, "길드 기부 보상", DataUnit.INTEGER, true);

        public static BasisType ALARAM_HERO = new BasisType(129, "채팅창 알림 영웅 등급(이상)", DataUnit.INTEGER, false);
        public static BasisType ALARAM_PET = new BasisType(130, "채팅창 알림 펫 등급(이상)", DataUnit.INTEGER, false);
        public static BasisType ALARAM_EQUIPMENT = new BasisType(131, "채팅창 알림 장비 등급(이상)", DataUnit.INTEGER, false);
        public static BasisType TRANS_STONE = new BasisType(132, "소모 초월석", DataUnit.INTEGER, true);
        public static BasisType TRANS_MAX_COUNT = new BasisType(133, "최대 초월 횟수", DataUnit.INTEGER, false);
        public static BasisType DAY_FRIEND_REQUEST_COUNT = new BasisType(134, "일일 친구 요청 횟수", DataUnit.INTEGER, false);
        public static BasisType DAY_FRIEND_DELETE_COUNT = new BasisType(135, "일일 친구 삭제 횟수", DataUnit.INTEGER, false);
        public static BasisType FRIEND_REQUEST_MAX_COUNT = new BasisType(136, "친구 요청 최대 횟수", DataUnit.INTEGER, false);

        public static BasisType FISHING_SUCCESS_POINT = new BasisType(137, "낚시 1회 성공시 증가 낚시포인트", DataUnit.INTEGER, false);

        /// <summary>
        /// The three guild buff amounts are detail entries read by seq, while the wait and duration
        /// entries after them are single values.
        /// </summary>
        public static BasisType GUILD_BUFF_HP = new BasisType(138, "길드버프(체력증가)", DataUnit.INTEGER, true);
        public static BasisType GUILD_BUFF_ATT = new BasisType(139, "길드버프(공격력 증가)", DataUnit.INTEGER, true);
        public static BasisType GUILD_BUFF_DEX = new BasisType(140, "길드버프(방어력 증가)", DataUnit.INTEGER, true);
        public static BasisType GUILD_BUFF_WAIT_TIME = new BasisType(141, "길드버프 받기위해 이펙트에 유지시간(초)", DataUnit.INTEGER, false);
        /// <summary>
        /// The label names seconds, and the value is returned as the raw stored integer.
        /// </summary>
        public static BasisType GUILD_BUFF_DURATION = new BasisType(142, "길드버프 유지 시간(초) / 2시간", DataUnit.INTEGER, false);

        public static BasisType TRAINING_MAX_ATTACT_COUNT = new BasisType(143, "훈련소 최대 공격 가능 회수", DataUnit.INTEGER, false);
        public static BasisType TRAINING_REWARD_ATTACT_COUNT = new BasisType(144, "훈련소 보상 공격 회수", DataUnit.INTEGER, false);
        public static BasisType TRAINING_MAX_REWARD_COUNT = new BasisType(145, "하루 최대 훈련소 보상 개수", DataUnit.INTEGER, false);
        public static BasisType TRAINING_MAX_REWARD_SHECAL = new BasisType(146, "훈련소 획득 최대 세겔 수", DataUnit.INTEGER, false);

        /// <summary>
        /// Detail entry read with GetInt(seq). The waiting time after it is a single value.
        /// </summary>
        public static BasisType SIEGE_OPEN_FIGHTPOINT = new BasisType(147, "공성전 진입조건(전투력)", DataUnit.INTEGER, true);
        public static BasisType SIEGE_WAITING_TIME = new BasisType(148, "공성전 대기시간(초)", DataUnit.INTEGER, false);

        public static BasisType JOB_BUFF_MAX_LEVEL = new BasisType(149, "직업버프 최대 레벨", DataUnit.INTEGER, false);
        public static BasisType ATTRIBUTE_BUFF_MAX_LEVEL = new BasisType(150, "속성버프 최대 레벨", DataUnit.INTEGER, false);

        public static BasisType HERO_SKILL_MAX_LEVEL = new BasisType(151, "영웅 스킬 최대 레벨", DataUnit.INTEGER, false);
        public static BasisType HERO_SKILL_LEVELUP_CAN_TRANS_LEVEL = new BasisType(152, "영웅 스킬 레벨업 가능 초월레벨", DataUnit.INTEGER, false);
        public static BasisType HERO_ADD_PASSVIE_GET_TRANS_LEVEL = new BasisType(153, "영웅 추가패시브 획득 가능 초월레벨", DataUnit.INTEGER, false);

        /// <summary>
        /// PET_STAT, PET_FEED, PET_FEED_SPECIAL and PET_TRANS_NORMAL_EXP are detail entries, while
        /// the other pet entries are single values. Reading a detail entry without seq sends -1 to
        /// the helper.
        /// </summary>
        public static BasisType PET_STAT = new BasisType(154, "펫 최대 증가 능력치", DataUnit.INTEGER, true);
        public static BasisType PET_FEED = new BasisType(155, "펫 사료 일반 증가 능력치", DataUnit.INTEGER, true);
        public static BasisType PET_FEED_SPECIAL = new BasisType(156, "펫 사료 고급 증가 능력치", DataUnit.INTEGER, true);
        public static BasisType PET_EXP = new BasisType(157, "펫 일반 사료 증가 성장도", DataUnit.INTEGER, false);
        public static BasisType PET_EXP_SPECIAL = new BasisType(158, "펫 고급 사료 증가 성장도", DataUnit.INTEGER, false);
        public static BasisType PET_MAX_STAT = new BasisType(159, "펫 최대 능력치", DataUnit.INTEGER, false);
        public static BasisType PET_TRANS_NORMAL_EXP = new BasisType(160, "펫 일반 진화 성장도", DataUnit.INTEGER, true);

        public static BasisType ADVENTURE_RESET_RUBY = new BasisType(161, "모험모드 리셋 초기 루비", DataUnit.INTEGER, false);
        public static BasisType ADVENTURE_OPEN_STAGE = new BasisType(162, "모험 필요 클리어 스테이지", DataUnit.INTEGER, true);
        public static BasisType ADVENTURE_OPEN_FIGHT = new BasisType(163, "파견/탐험 시작 조건(전투력)", DataUnit.INTEGER, true);

        public static BasisType PvP_3v3_RUBY_PRICE = new BasisType(164, "3v3 소비 루비", DataUnit.INTEGER, false);
        public static BasisType PvP_3v3_CONTINUE_PRICE = new BasisType(165, "3v3 연승 유지 비용", DataUnit.INTEGER, false);

        /// <summary>
        /// Detail entry. Its counterparts for other difficulties sit at the end of the file under
        /// keys 235 and 236.
        /// </summary>
        public static BasisType MAP_CLEAR_RUBY_HELL = new BasisType(166, "맵클리어 2배 보상(헬)", DataUnit.INTEGER, true);

        public static BasisType ADVENTURE_COMPLETE_TIME = new BasisType(167, "모험 완료 시간", DataUnit.INTEGER, true);
        public static BasisType TRAINING_NEED_RUBY = new BasisType(168, "훈련필요루비", DataUnit.INTEGER, false);
        public static BasisType GUILD_DUNGEON_MAX_PLAY_NUM = new BasisType(169, "길드던전 최대 입장수", DataUnit.INTEGER, false);

        /// <summary>
        /// Key 183 appears before key 170 in the source. Keys do not follow declaration order, so
        /// entries are found by key through GetByKey, never by their position here.
        /// </summary>
        public static BasisType MAXIMUM_COMBO_POINT = new BasisType(183, "최대 콤보 게이지", DataUnit.INTEGER, false);
        public static BasisType REQUIRE_COMBO_POINT = new BasisType(170, "콤보 필요 게이지", DataUnit.INTEGER, false);

        public static BasisType SLEEP_BONUS_INTERVAL = new BasisType(171, "잠자기 에너지 회복 주기 (초)", DataUnit.INTEGER, false);
        public static BasisType DIA_FUND_PRICE = new BasisType(172, "루비 펀드 가격", DataUnit.INTEGER, true);
        public static BasisType SEVEN_CARD_DIA_COUNT = new BasisType(173, "매일 누적 루비 충전 조건(개수)", DataUnit.INTEGER, false);
        public static BasisType SEVEN_CARD_DIA_DAY = new BasisType(174, "매일 누적 루비 충전 조건(일)", DataUnit.INTEGER, false);
        public static BasisType FIRST_PAYMENT_REWARD = new BasisType(175, "첫충전 아이템 리스트", DataUnit.INTEGER, true);

        public static BasisType SUMMON_STONE_ONE_PRICE01 = new BasisType(176, "소환석 뽑기 1회 소비 루비", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_TEN_PRICE01 = new BasisType(177, "소환석 뽑기 10회 소비 루비", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_CHARGE_AMOUNT = new BasisType(178, "소환석별 소환게이지 충전양", DataUnit.INTEGER, true);
        public static BasisType SUMMON_NORMAL_MAX_POINT = new BasisType(179, "1~6성뽑기 최대 충전 포인트", DataUnit.INTEGER, false);
        /// <summary>
        /// SUMMON_NORMAL_GRADE_RANGE and SUMMON_NORMAL_DATA are detail entries read by seq, while
        /// SUMMON_NORMAL_MAX_POINT is a single value.
        /// </summary>
        public static BasisType SUMMON_NORMAL_GRADE_RANGE = new BasisType(180, "1~6성뽑기 구간 별 충전 포인트", DataUnit.INTEGER, true);
        public static BasisType GUILD_DUNGEON_PLAY_RUBY = new BasisType(181, "길드던전 입장 비용", DataUnit.INTEGER, true);
        public static BasisType SUMMON_NORMAL_DATA = new BasisType(182, "1~6성뽑기 구간 별 소환 데이터", DataUnit.INTEGER, true);

        /// <summary>
        /// Key 185 follows 183, with 184 unused. This is a detail entry, so each value is selected
        /// by seq.
        /// </summary>
        public static BasisType GUILD_DUNGEON_ID = new BasisType(185, "요일별 길드던전 ID",DataUnit.INTEGER, true);

        /// <summary>
        /// Key 189 stands alone between 185 and 193, and the keys on either side of it have no
        /// entry.
        /// </summary>
        public static BasisType GUILD_KICK_LIMIT_NUM = new BasisType(189, "일일 길드 강퇴횟수 제한", DataUnit.INTEGER, false);

        public static BasisType SUMMON_STONE_FREE_COUNT01 = new BasisType(193, "소환석 무료 횟수", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_FREE_COOLTIME01 = new BasisType(194, "소환석 무료 주기 (초)", DataUnit.INTEGER, false);

        public static BasisType SECRETSHOP_BUY_COUNT = new BasisType(195, "비밀상점 구매 가능 횟수 ", DataUnit.INTEGER, false);
        /// <summary>
        /// Both secret shop price and piece entries are detail entries, so a value is selected by
        /// passing seq to GetInt.
        /// </summary>
        public static BasisType SECRETSHOP_BUY_PRICE = new BasisType(196, "비밀상점 상품 구매 가격 (횟수별)", DataUnit.INTEGER, true);
        public static BasisType SECRETSHOP_PIECE_NUM = new BasisType(197, "비밀상점 상품 지급 개수 (횟수별)", DataUnit.INTEGER, true);
        public static BasisType HERO_SUMMON_LOTTO_FREE_COUNT = new BasisType(198, "영웅 소환 (복권 무료 횟수)", DataUnit.INTEGER, false);
        public static BasisType HERO_SUMMON_LOTTO_FIRST_CASH = new BasisType(199, "영웅 소환 (복권 첫 유료 가격)", DataUnit.INTEGER, false);
        public static BasisType HERO_SUMMON_LOTTO_ADD_CASH = new BasisType(200, "영웅 소환 (복권 유료 증가 가격)", DataUnit.INTEGER, false);
        public static BasisType HERO_LEVEL_TRANS_MAX = new BasisType(201, "영웅 레벨 초월 최대 횟수", DataUnit.INTEGER, false);
        /// <summary>
        /// The two shekel-cost and chance entries in this group are detail entries, while the max
        /// count and added level are single values.
        /// </summary>
        public static BasisType HERO_LEVEL_TRANS_BUY_SHECAL = new BasisType(202, "영웅 레벨 초월 소비 세겔", DataUnit.INTEGER, true);
        public static BasisType HERO_LEVEL_TRANS_SUCCESS_CHANCE = new BasisType(203, "영웅 레벨 초월 성공 확률", DataUnit.INTEGER, true);
        public static BasisType HERO_LEVEL_TRANS_ADD_LEVEL = new BasisType(204, "영웅 레벨 초월 증가 레벨", DataUnit.INTEGER, false);
        public static BasisType HERO_UPGRADE_STONE = new BasisType(205, "영웅 강화석", DataUnit.INTEGER, true);
        public static BasisType HERO_UPGRADE_STONE_EXP = new BasisType(206, "영웅 강화석 경험치", DataUnit.INTEGER, true);
        public static BasisType HERO_SUMMON_TEN_PRICE = new BasisType(207, "영웅 뽑기 10회 가격", DataUnit.INTEGER, false);




        /// <summary>
        /// Keys continue at 208 after the blank lines, so the gap in the source does not mean a gap
        /// in keys.
        /// </summary>
        public static BasisType HERO_UPGRADE_STONE_USE_PRICE = new BasisType(208, "영웅 강화석 소모 골드량", DataUnit.INTEGER, true);
        public static BasisType EQUIP_UPGRADE_GET_EXP = new BasisType(209, "장비 강화 경험치 획득", DataUnit.INTEGER, true);
        public static BasisType HERO_SUMMON_LOTTO_SEGEL = new BasisType(210, "영웅 소환 (세겔 소비량)", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_ONE_PRICE02 = new BasisType(211, "4~6급 소환석 뽑기 1회 소비 루비", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_TEN_PRICE02 = new BasisType(212, "4~6급 소환석 뽑기 10회 소비 루비", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_ONE_PRICE03 = new BasisType(213, "5~7급 소환석 뽑기 1회 소비 루비", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_TEN_PRICE03 = new BasisType(214, "5~7급 소환석 뽑기 10회 소비 루비", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_COUNT3 = new BasisType(215, "5~7급 소환석 뽑기 제한", DataUnit.INTEGER, false);

        public static BasisType SUMMON_STONE_FREE_COUNT02 = new BasisType(216, "4~6급 소환석 무료 횟수", DataUnit.INTEGER, false);
        public static BasisType SUMMON_STONE_FREE_COOLTIME02 = new BasisType(217, "4~6급 소환석 무료 주기 (초)", DataUnit.INTEGER, false);


        /// <summary>
        /// Detail entry read by seq, and the last key before the jump to 219.
        /// </summary>
        public static BasisType EQUIP_UPGRADE_USE_GOLD = new BasisType(218, "장비 강화 세겔 소비량", DataUnit.INTEGER, true);

        public static BasisType OCCUPATION_COOLTIME = new BasisType(219, "점령 실패 시 쿨타임 (초)", DataUnit.INTEGER, false);
        public static BasisType OCCUPATION_COOLTIME_RESET_DIA = new BasisType(220, "점령 실패 시 쿨타임 초기화 (DIA)", DataUnit.INTEGER, false);

        /// <summary>
        /// Keys jump from 220 to 231 here, so GetByKey finds no entry in this file for 221 to 230.
        /// </summary>
        public static BasisType HERO_EVOLUTE_NEED_EXP = new BasisType(231, "영웅 진화 필요 경험치 필요 경험치", DataUnit.INTEGER, true);
        public static BasisType HERO_EVOLUTE_EXP = new BasisType(232, "영웅 진화 필요 경험치 획득 경험치", DataUnit.INTEGER, true);

        /// <summary>
        /// The two package entries are plain INTEGER values, so GetInt() reads them and seq has no
        /// effect.
        /// </summary>
        public static BasisType SHILTZS_HERO_PACAGE = new BasisType(233, "쉴츠 영웅 패키지", DataUnit.INTEGER, false);

        public static BasisType FOUR_HERO_PACAGE = new BasisType(234, "4성 영웅 패키지", DataUnit.INTEGER, false);

        /// <summary>
        /// These two detail entries pair with MAP_CLEAR_RUBY_HELL at key 166. Each reads its values
        /// with GetInt(seq), and with no argument the helper receives seq -1.
        /// </summary>
        public static BasisType MAP_CLEAR_RUBY_NORMAL = new BasisType(235, "맵클리어 2배 보상(노멀)", DataUnit.INTEGER, true);
        public static BasisType MAP_CLEAR_RUBY_HARD = new BasisType(236, "맵클리어 2배 보상(하드)", DataUnit.INTEGER, true);

    }

    #endregion
}
