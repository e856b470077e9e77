/*
 * Shared constants and mutable static state for the game client: layer numbers, animation and
 * sprite names, localization keys, spawn offsets, skill timers and tutorial flags, plus helpers
 * that turn enums into localized or NGUI colour-tagged text. Settings that must outlive a session
 * are properties backed by PlayerPrefs string keys. Account keys are suffixed with the server id
 * held in ConnectServer, so the right server must be stored there before those keys are read or
 * written. Several properties check Extensions.InGameType first and let the current mode override
 * the stored preference. Every field is static, so all callers share one copy and there is no
 * locking.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using SealServerCommon.util;
using Sfs2X.Util;
using AesEncrypterWindow;
using Com.Prinovan.TownMini;
using Script.Data.Enum;

/// <summary>
/// All members are static except the nested TutorialData, so callers use the class name and never
/// create an instance.
/// </summary>
public class Globals
{
    /// <summary>
    /// Layer numbers used across the code, all between 0 and 31. They must match the layer
    /// numbering set up in the project, or objects land on the wrong layer.
    /// </summary>
    public struct Layer
    {
        public static readonly int DEFAULT = 0;
        public static readonly int PLAYER_ATTACK = 10;
        public static readonly int MONSTER_ATTACK = 11;
        public static readonly int PLAYER = 8;
        public static readonly int MONSTER = 9;
        public static readonly int MOVABLE = 13;
        public static readonly int TOWN_MOVABLE = 14;
        public static readonly int FOCUS = 16;
        public static readonly int TOWN_NPC = 27;
        public static readonly int Trainning = 28;
    }

    /// <summary>
    /// Colours and duration for a hit flash: USUAL_COLOR is black, FLASH_COLOR is white, and the
    /// flash lasts 0.3 seconds.
    /// </summary>
    public struct Flash
    {
        public static readonly Color USUAL_COLOR = new Color(0, 0, 0);
        public static readonly Color FLASH_COLOR = new Color(1.0f, 1.0f, 1.0f);
        public static readonly float FLASH_DURATION = 0.3f;
    }

    /// <summary>
    /// Effect names and combo-button sprite names. Each combo button has an on and an off sprite,
    /// so renaming one sprite means updating its pair as well.
    /// </summary>
    public struct Word
    {
        public static readonly string HIT_EFFECT_NAME = "Hit";
        public static readonly string CREATE_EFFECT_NAME = "Create";
        public static readonly string DEBUFF_EFFECT_NAME = "Debuff";
        public static readonly string COMBO_HIT_EFFECT_NAME = "ComboHit";
        public static readonly string COMBO_A_SPRITENAME = "ui_btn_combo_a_on";
        public static readonly string COMBO_S_SPRITENAME = "ui_btn_combo_s_on";
        public static readonly string COMBO_D_SPRITENAME = "ui_btn_combo_d_on";
        public static readonly string COMBO_A_SPRITENAME_OFF = "ui_btn_combo_a_off";
        public static readonly string COMBO_S_SPRITENAME_OFF = "ui_btn_combo_s_off";
        public static readonly string COMBO_D_SPRITENAME_OFF = "ui_btn_combo_d_off";
    }

    /// <summary>
    /// Priority numbers per unit kind. BOSS (6) and IMMOVABLE (5) are the lowest values, and
    /// MONSTER (30) is the highest.
    /// </summary>
    public struct NavigationPriority
    {
        public static readonly int HERO = 20;
        public static readonly int MONSTER = 30;
        public static readonly int BOSS = 6;
        public static readonly int RUSH = 10;
        public static readonly int IMMOVABLE = 5;
    }

    //Global Localization Key
    public struct LocalizeIndexes
    {
        //Battle Stat
        public const int HP = 84143;
        /// <summary>
        /// Mixes const and static readonly fields. A const value is copied into calling code at
        /// compile time, so changing one requires recompiling its users. Only the const fields can
        /// serve as switch case labels.
        /// </summary>
        public const int ATT = 84144;
        public const int DEF = 84145;
        public const int HIT = 84146;
        public const int AVOID = 84147;
        public const int SPEED = 84148;

        /// <summary>
        /// These four keys hold the same values as LEADER_COOLTIME through LEADER_SKILLATTACK
        /// below, so both names show the same text.
        /// </summary>
        public const int COOLTIME_REDUCTION = 90039;
        public const int DEBUFF_REDUCTION = 90040;
        public const int MOVE_SPEED = 90041; 
        public const int SKILL_ATTACK = 90042; 

        public const int ATTACK_SPEED = 90057; 
        /// <summary>
        /// ELEMENT and LEADER_ElEMENT both hold 90038.
        /// </summary>
        public const int ELEMENT = 90038;

        //Coin Name
        public const int COIN_CHAPTER_1 = 72201;
        /// <summary>
        /// All seven chapter coin keys hold the same value as COIN_CHAPTER_1, so every chapter coin
        /// currently shows the same text.
        /// </summary>
        public const int COIN_CHAPTER_2 = 72201;
        public const int COIN_CHAPTER_3 = 72201;
        public const int COIN_CHAPTER_4 = 72201;
        public const int COIN_CHAPTER_5 = 72201;
        public const int COIN_CHAPTER_6 = 72201;
        public const int COIN_CHAPTER_7 = 72201;

        public const int HERO_LEVELUP_POINT = 72203;
        public const int SYSTEM_LEVELUP_POINT = 72204;

        public const int STAT_UP = 90037;
        public const int STAT_DOWN = 20206;

        public static readonly int SEC = 84363;
        public static readonly int MIN = 84364;
        public static readonly int HOUR = 84365;
        public static readonly int DAY = 84366;

        //Challenge Content Name
        public const int HERO = 84033;
        public const int WORLDMAP = 84030;
        public const int CHALLENGE = 84287;
        public const int SUMMON = 84313;
        public const int SHOP_GUILD = 84217;
        public const int SHOP_DUNGEON = 84219;
        public const int SHOP_SOCIAL = 84218;
        public const int SHOP_FISH = 90078;
        public const int SHOP_EQUIP = 90079;

        public const int OBTAIN_CASH = 84559;
        public const int OBTAIN_FISH = 84018;
        public const int OBTAIN_LOTTERY = 84580;

        //BattleStyle
        public const int BATTLE_STYLE_DEF = 90017;
        public const int BATTLE_STYLE_ATT = 90058;
        public const int BATTLE_STYLE_ASS = 90019;
        public const int BATTLE_STYLE_ATT1 = 90059;
        public const int BATTLE_STYLE_ATT2 = 90018;

        //Element
        public const int ELEMENT_FIRE = 90020;
        public const int ELEMENT_WATER = 90021;
        public const int ELEMENT_NATURE = 90022;
        public const int ELEMENT_LIGHT = 90023;
        public const int ELEMENT_DARK = 90024;

        //Debuff
        public const int DEBUF_AIRBIND = 90083;
        public const int DEBUF_BLEEDING = 90084;
        public const int DEBUF_BURN = 90085;
        public const int DEBUF_ICEBIND = 90086;
        public const int DEBUF_JUMP = 90087;
        public const int DEBUF_KNOCKBACK = 90088;
        public const int DEBUF_LANDBIND = 90089;
        public const int DEBUF_PARALYZE = 90090;
        public const int DEBUF_PETRIFICATION = 90091;
        public const int DEBUF_POISON = 90092;
        public const int DEBUF_PULL = 90093;
        public const int DEBUF_SHOCK = 90094;
        public const int DEBUF_SLEEP = 90095;
        public const int DEBUF_STUN = 90096;

        //LeaderSkill
        public const int LEADER_ElEMENT = 90038;
        public const int LEADER_COOLTIME = 90039;
        public const int LEADER_DEBUFFTIME = 90040;
        public const int LEADER_MOVESPEED = 90041;
        public const int LEADER_SKILLATTACK = 90042;

        //ElementLimit
        public const int ELEMENT_LIMIT_FIRE = 17062;
        public const int ELEMENT_LIMIT_WATER = 17063;
        public const int ELEMENT_LIMIT_NATURE = 17065;
        public const int ELEMENT_LIMIT_LIGHT = 17064;
        public const int ELEMENT_LIMIT_DARK = 17066;

        //Attendance       
        public const int WEEK_SUN = 84288;
        public const int WEEK_MON = 84289;
        public const int WEEK_TUE = 84290;
        public const int WEEK_WED = 84291;
        public const int WEEK_THU = 84292;
        public const int WEEK_FRI = 84293;
        public const int WEEK_SAT = 84294;

        public const int RANK = 84345;
        public const int COUNT = 90251;
        public const int CASH = 90252;
        /// <summary>
        /// Unlike most keys here, PROGRESS and the keys that follow are static readonly rather than
        /// const, so they cannot be used as switch case labels.
        /// </summary>
        public static readonly int PROGRESS = 84674;
        //Friend
        public static readonly int FRIEND_TIME_0 = 84676;
        public static readonly int FRIEND_TIME_1 = 84677;
        public static readonly int FRIEND_TIME_2 = 84678;
        public static readonly int FRIEND_TIME_3 = 84679;

        public static readonly int GUILD = 84007;
        public static readonly int COMBAT3 = 84212;
        public static readonly int COMBAT6 = 84213;
        public static readonly int DAILY_DUNGEON = 84214;
        public static readonly int WEEKLY_DUNGEON  = 84215;
        public static readonly int WORLDBOSS = 84216;
        public static readonly int SIEGE = 84220;
        public static readonly int INFINITY_TOWER = 84221;
        public static readonly int GUILD_DUNGEON = 57801;
        public static readonly int GUILD_BATTLE = 57800;
        public static readonly int FRIEND_BATTLE = 84898;
        public static readonly int OPENWORLD = 90455;
        public static readonly int OCCUPATION = 84961;

        public static readonly int EQUIP = 84158;
        public static readonly int SUPPORT = 84159;
        public static readonly int SUPPORT_POINT_1 = 84102;
        public static readonly int SUPPORT_POINT_2 = 84103;
        public static readonly int SUPPORT_POINT_3 = 84104;
    }

    /// <summary>
    /// Animation state names. Each string must match the name it is compared against exactly,
    /// including case.
    /// </summary>
    public struct Animation
    {
        public static readonly string IDLE_ANIM_NAME = "Idle";
        public static readonly string RUN_ANIM_NAME = "Run";
        public static readonly string DIE_ANIM_NAME = "Die";
        public static readonly string DAMAGE_ANIM_NAME = "Damage";
        public static readonly string DAMAGE_ANIM_NAME2 = "Damage2";
        public static readonly string CLEAR_ANIM_NAME = "Clear";
        public static readonly string SLEEP_ANIM_NAME = "Sleep";
        public static readonly string STOP_ANIM_NAME = "Stop";
        public static readonly string CHARGE_ANIM_NAME = "Charge";
        public static readonly string ATTACK1_ANIM_NAME = "Attack1";
        public static readonly string ATTACK2_ANIM_NAME = "Attack2";
        public static readonly string ATTACK3_ANIM_NAME = "Attack3";
        public static readonly string SKILL1_ANIM_NAME = "Skill1";
        public static readonly string SKILL2_ANIM_NAME = "Skill2";
        public static readonly string SKILL3_ANIM_NAME = "Skill3";
        public static readonly string SKILL4_ANIM_NAME = "Skill4";
        public static readonly string SKILL5_ANIM_NAME = "Skill5";
        public static readonly string SKILL6_ANIM_NAME = "Skill6";
        public static readonly string SKILL7_ANIM_NAME = "Skill7";
        public static readonly string BOSSSKILL_ANIM_NAME = "BossSkill";
        public static readonly string SPECIAL1_ANIM_NAME = "SpecialAttack1";
        public static readonly string SPECIAL2_ANIM_NAME = "SpecialAttack2";
        public static readonly string SPECIAL3_ANIM_NAME = "SpecialAttack3";
        public static readonly string SPECIAL4_ANIM_NAME = "SpecialAttack4";
        public static readonly string TOWN_SLEEP_ANIM_NAME = "Sleep2";

        public static readonly string FISHING_IDLE_ANIM_NAME = "FishingIdle";
        public static readonly string FISHING_START_ANIM_NAME = "FishingStart";
        public static readonly string FISHING_END_ANIM_NAME = "FishingEnd";
        public static readonly string APPEAR_ANIM_NAME = "Appear";
        public static readonly string COMBO_ANIM_NAME = "Combo";
    }

    /// <summary>
    /// The icon indices fall into numbered groups: 200xx for protection, recovery and status
    /// effects, 201xx for stat buffs and 202xx for stat debuffs.
    /// </summary>
    public struct BuffIconIndex
    {
        public static readonly int PROTECT = 20013;
        public static readonly int RECORVERY = 20014;

        public static readonly int STUN = 20002;
        public static readonly int AIRBIND = 20003;
        public static readonly int PARALYZE = 20004;
        public static readonly int PETRIFICATION = 20005;
        public static readonly int LANDBIND = 20006;
        public static readonly int SLEEP = 20007;
        public static readonly int SHOCK = 20008;
        public static readonly int ICEBINE = 20009;
        public static readonly int POISON = 20010;
        public static readonly int BLEEDING = 20011;
        public static readonly int BURN = 20012;

        public static readonly int ATK_BUFF = 20101;
        public static readonly int DEF_BUFF = 20102;
        public static readonly int SPEED_BUFF = 20103;
        public static readonly int AVOID_BUFF = 20104;

        public static readonly int ATK_DEBUFF = 20201;
        public static readonly int DEF_DEBUFF = 20202;
        public static readonly int SPEED_DEBUFF = 20203;
        public static readonly int AVOID_DEBUFF = 20204;
    }

    /// <summary>
    /// Layer indices for near, middle, far and character distance groups. They must not collide
    /// with the values in Layer.
    /// </summary>
    public struct CameraDistanceCull
    {
        public static readonly int NEAR_LAYER_INDEX = 18;
        public static readonly int MIDDLE_LAYER_INDEX = 19;
        public static readonly int FAR_LAYER_INDEX = 20;
        public static readonly int CHARACTERS_LAYER_INDEX = 22;
    }

    public static readonly string GUEST_MODE_URL = "http://cdn.publisher.example/sealrpg/global/guestmode.txt";

    public static readonly string GAME_VERSION = "1.0.0";                           //google ui 표시용
    public static readonly int ANDROID_BUILD_VERSION = 1;                                   //구글 플레이버전 혹은 첫 테스터 배포시 변경용
    public static readonly int RESOURCE_VERSION = 1;                                 //안드로이드 에셋번들 배포시 변경
    /// <summary>
    /// Slot limits: 8 equipment slots, 3 relics, 2 pets and 5 elements.
    /// </summary>
    public static readonly int MAX_EQUIP_COUNT = 8;
    public static readonly int MAX_RELIC_COUNT = 3;

    public static readonly int MAX_PET_COUNT = 2;
    public static readonly int MAX_ELEMENT_COUNT = 5;

    /// <summary>
    /// Formation offsets for heroes two to five. Pairs are mirrored on x: second and third sit at z
    /// -2 with x ∓1, and fourth and fifth sit at z -4 with x ∓2.
    /// </summary>
    public static readonly Vector3 SECOND_HERO_POINT_OFFSET = new Vector3(-1.0f, 0.0f, -2.0f);
    public static readonly Vector3 THIRD_HERO_POINT_OFFSET = new Vector3(1.0f, 0.0f, -2.0f);
    public static readonly Vector3 FORTH_HERO_POINT_OFFSET = new Vector3(-2.0f, 0.0f, -4.0f);
    public static readonly Vector3 FIVE_HERO_POINT_OFFSET = new Vector3(2.0f, 0.0f, -4.0f);

    /// <summary>
    /// In battle the second and third heroes spread to x ∓5. The enemy offsets below mirror them in
    /// both x and z, for example hero (-5, 0, -2) against enemy (5, 0, 2).
    /// </summary>
    public static readonly Vector3 SECOND_HERO_POINT_OFFSET_IN_BATTLE = new Vector3(-5.0f, 0.0f, -2.0f);
    public static readonly Vector3 THIRD_HERO_POINT_OFFSET_IN_BATTLE = new Vector3(5.0f, 0.0f, -2.0f);

    public static readonly Vector3 SECOND_ENEMY_POINT_OFFSET_IN_BATTLE = new Vector3(5.0f, 0.0f, 2.0f);
    public static readonly Vector3 THIRD_ENEMY_POINT_OFFSET_IN_BATTLE = new Vector3(-5.0f, 0.0f, 2.0f);

    public static readonly Vector3 PET_POINT_OFFSET = new Vector3(0.0f, 0.0f, -3.0f);

    public static readonly int INIT_SKILL_CREATE_POOL_COUNT = 3;

    /// <summary>
    /// MAX_HERO_COUNT_IN_STAGE matches USER_HERO_COUNT further down, both 3.
    /// </summary>
    public static readonly int MAX_HERO_COUNT_IN_STAGE = 3;

    public static readonly float DEFAULT_ATTACK_COLLIDER_INTERVAL = 0.1f;

    public static readonly float DEAD_DURATION = 1.0f;
    public static readonly float DEAD_KNOCKBACK_SPEED = 2f;

    public static readonly float PET_ATTACK_MOVE_DURATION = 0.5f;

    public static readonly float NGUI_CONTENT_WIDTH = 1280;
    public static readonly float NGUI_CONTENT_HEIGHT = 720;

    public static readonly float MONSTER_ATTACK_COLLIDER_DELAY = 0.4f;

    public static readonly int MAX_DAMAGE_CIPHER = 5;

    public static readonly float HP_INTERPOLATION_SPEED = 10.0f;

    public static readonly float PORTAL_MOVE_DURATION = 3.0f;

    /// <summary>
    /// Lengths in seconds that PlaySkill adds to Time.time: 2 for the shared one-skill lock and 3
    /// for the automatic-skill lock.
    /// </summary>
    public static readonly float SKILL_ONLY_ONE_COOLTIME = 2.0f;
    public static readonly float SKILL_AUTO_COOLTIME = 3.0f;

    /// <summary>
    /// Lifts a position by 0.01 on y.
    /// </summary>
    public static readonly Vector3 Y_EPSILON_OFFSET = new Vector3(0f, 0.01f, 0f);

    public static readonly float MENT_DURATION = 1.5f;
    public static readonly float MENT_CHANCE = 0.2f;
    public static readonly int MONSTER_DIE_MENT_PROBABILITY = 10;

    /// <summary>
    /// Parking position 10000 units above the origin on y.
    /// </summary>
    public static readonly Vector3 SKILL_DUMMY_POSITION = new Vector3(0, 10000, 0);

    public static readonly float DEFAULT_MOVE_SPEED = 2.5f;
    public static readonly float COMMON_MOVE_SPEED = 9f;

    public static readonly Vector3 HIT_EFFECT_OFFSET = new Vector3(0, 0.8f, 0);

    public static readonly float CAMERA_EFFECT_ZOOM_DURATION = 0.3f;
    public static readonly float CAMERA_EFFECT_ZOOM_POWER = 4f;

    public static readonly float JUMP_AIR_TIME = 0.2f;

    public static readonly Vector3 DAMAGE_FONT_SCALE = new Vector3(0.6f, 0.6f, 0.6f);

    public static readonly float HEAL_USE_HP_RATIO = 0.8f;

    public static readonly string HERO_GAGE_SPRITE_NAME = "battle_gauge_green";
    public static readonly string MONSTER_GAGE_SPRITE_NAME = "battle_gauge_red";

    public static readonly string NPC_GAGE_SPRITE_NAME = "battle_gauge_green";

    public static readonly string ELITE_MONSTER_GAGE_SPRITE_NAME = "battle_gauge_purple";

    /// <summary>
    /// Multipliers for speed-up and normal speed: 1.4 and 1.
    /// </summary>
    public static readonly float SPEED_UP_RATIO = 1.4f;

    public static readonly float SPEED_NORMAL_RATIO = 1f;

    public static readonly float FRIEND_DURATION = 20f;

    public static readonly float NEXT_WAVE_MOVE_SPEED = 1.5f;

    public static readonly int PET_SKILL_INDEX = 10;
    public static readonly int PET_INGAME_INDEX = 5;

    public static readonly Vector3 TOWN_HERO_SCALE = new Vector3(1.2f, 1.2f, 1.2f);

    /// <summary>
    /// Grade background colours. Grades 0 and 1 share light grey. The others are written as 0–255
    /// channel values divided by 255f, for example 127 / 255f ≈ 0.498. The f suffix makes the
    /// division use floats; integer division would give 0.
    /// </summary>
    public static readonly Color GRADE_BACK_COLOR_0 = new Color(0.8f, 0.8f, 0.8f);
    public static readonly Color GRADE_BACK_COLOR_1 = new Color(0.8f, 0.8f, 0.8f);
    public static readonly Color GRADE_BACK_COLOR_2 = new Color(127 / 255f, 178 / 255f, 25 / 255f);
    public static readonly Color GRADE_BACK_COLOR_3 = new Color(115 / 255f, 172 / 255f, 229 / 255f);
    public static readonly Color GRADE_BACK_COLOR_4 = new Color(172 / 255f, 115 / 255f, 229 / 255f);
    public static readonly Color GRADE_BACK_COLOR_5 = new Color(255 / 255f, 106 / 255f, 0 / 255f);
    public static readonly Color GRADE_BACK_COLOR_6 = new Color(255 / 255f, 42 / 255f, 0 / 255f);

    public static readonly float MOVE_EPSILON = 0.05f;

    /// <summary>
    /// Mutable run-time state shared by all callers. Nothing here resets it; whoever changes a
    /// value must restore it.
    /// </summary>
    public static float ingameSpeed = 1f;

    public static LanguageType curLanguage = LanguageType.Korean;

    public static bool onUITown = true;
    public static OnUIType OnUItype = OnUIType.None;
    public static bool isInGame = false;
    public static bool isTown = false;

    public static bool isNotEnoughKey = false;
    public static bool isAttackOnlyNPC = false;

    public static E_DungeonType DungeonType = E_DungeonType.None;
    public static int WorldMap_Event = 100;
    public static int Story_Event = 0;

    /// <summary>
    /// Each timer holds an absolute Time.time deadline set by PlaySkill, not a remaining duration.
    /// </summary>
    public static float allySkillTimer = 0;
    public static float enemySkillTimer = 0;
    public static float autoAllySkillTimer = 0;   
    public static float autoEnemySkillTimer = 0;

    public static HelpFriendData selectedFriend = null;

    public static bool isPause = false;

    public static readonly int TOTAL_WORLDBOSS_DURATION = 1800;

    public static int TempResetTime;
    public static int friendBattleMatchId;

    /// <summary>
    /// Open-world dungeon indices and the two boss indices for each. ResetTutorial and
    /// DeleteServerKey read openWorldDungeon[0] and [1], so that array must keep at least two
    /// entries.
    /// </summary>
    public static int openWorldDungeonIndex = 58001;
    public static float openWorldMapSafeY = 12f;
    public static int[] openWorldDungeon = { 58001, 58003 };
    public static int[] openWorldBossIndex1 = { 12665, 12667 };
    public static int[] openWorldBossIndex2 = { 12666, 12668 };

    public static bool friendBattleInGuildTown = false;
    public static bool onOpenWorldAuto = false;

    public static bool worldSave = false;
    public static float worldBossHp = 0.0f;
    public static float worldBossHpRatio = 0.0f;

    public static bool siegeSave = false;
    /// <summary>
    /// Siege HP ratios and friend ids are kept in static lists that persist across scenes until a
    /// caller clears them.
    /// </summary>
    public static List<float> siegeHpList = new List<float>();
    public static float siegeMainHpRatio = 0.0f;
    public static List<int> siegeFriendList = new List<int>();

    /// <summary>
    /// Android permission names gathered in one array.
    /// </summary>
    public static readonly string[] NEED_PERMISSIONS = new string[]
    {
        "android.permission.GET_ACCOUNTS",
        "android.permission.READ_CONTACTS",
        "android.permission.READ_PHONE_STATE",
        "android.permission.WRITE_EXTERNAL_STORAGE"
    };

    //값이 전부 있어야 함
    public static int combat3Key = 10;
    public static int combat6Key = 10;
    public static int hpFight = 1;
    public static int attFight = 15;
    public static int dexFight = 24;
    public static int hitFight = 10;
    public static int avoidFight = 10;
    public static int speedFight = 15;

    public static bool loginSkip = true;
    public static bool isDirectLogin = true;
    public static bool skyCutSceneIsDiary = false;
    public static bool isSkyCutScene = false;
    public static int curCutSceneIndex = 0;
    public static int curDiaryPageNumber = 0;
    public static int curDiaryChapter = 0;

    public static bool curCutSceneProgress = false;

    public static bool isSkillOne = false;

    public static int GUILD_LEVEL = 1;

    public static int chatOpacity = 1;

    /// <summary>
    /// Distribution variants. SetLanguagebySystem checks for the CBT value, and PublisherType picks
    /// the active one.
    /// </summary>
    public enum E_Publisher
    {
        QUARONIA_LINE,
        QUARONIA_FACEBOOK,
        QUARONIA_CBT,
        QUARONIA_INPUT,
        QUARONIA_PUBLISH,
    }

    public static E_Publisher PublisherType = E_Publisher.QUARONIA_PUBLISH;
    
    public enum ServerType
    {
        Test,
        Dev,
        Miridor,
        Real,
    }
    /// <summary>
    /// Selected server environment; defaults to Real.
    /// </summary>
    public static ServerType curServerType = ServerType.Real;

    /// <summary>
    /// Explicit value 1 for Chatting, so the number stays fixed even if members are added.
    /// </summary>
    public enum eServerType
    {
        Chatting = 1,
    }

    /// <summary>
    /// Named boolean and zero constants. As const values they are copied into callers at compile
    /// time.
    /// </summary>
    public const bool ON = true;
    public const bool OFF = false;
    public const float ZERO = 0f;
    public static readonly int USER_HERO_COUNT = 3;
    public static readonly int HERO_SKILL_COUNT = 2;

    public static bool IsAssetBundleMode = true;
    public static bool InBundle = false;

    public static bool TstoreSDK = false;

    public static float MULTIDUGEON_POS_EPSILON = 0.05f;

    public static bool isTestMap = false;

    /// <summary>
    /// Tutorial flags shared by input and UI code. They are plain statics, so a flag stays set
    /// until some caller clears it.
    /// </summary>
    public static bool tutorialSelectMoveEvent = false;
    public static bool tutorialSelectDragEvent = false;
    public static bool tutorialSelectMoveAllEvent = false;

    public static bool tutorialHoldEvent = false;
    public static bool isTutorialShortcutHold = false;

    public static bool isGameTutorial = false;
    public static bool isIngameTutorial = false;

    public static bool isUITutorial = false;
    public static bool isUITutorialClick = false;
    public static bool isUITutorialDrag = false;
    public static bool isUITutorialClickLock = false;
    public static bool isUITutorialWaitClear = false;
    public static bool isUITutorialWaitObtain = false;
    /// <summary>
    /// Corners of the screen area that UI tutorial clicks are limited to; both start at
    /// Vector2.zero.
    /// </summary>
    public static Vector2 uiTutorialClickTopLeft = Vector2.zero;
    public static Vector2 uiTutorialClickBottomRight = Vector2.zero;
    public static UITutorialPart curTutorialPart = UITutorialPart.None;

    public static bool isIgnoreDamage = false;

    public static bool tutorialClickEvent = false;
    public static bool minichatClickEvent = false;
    public static bool tutorialClickTalk = false;
    /// <summary>
    /// Extra integer passed along with a tutorial click. -1 means none, and CheckTutorialClick sets
    /// it back to -1.
    /// </summary>
    public static int tutorialCustomInt = -1;

    public static bool tutorialSkipRewarded = false;
    
    public static bool tutorialHold = false;

    /// <summary>
    /// Consumes a pending tutorial click. When the flag is set it clears the flag and resets
    /// tutorialCustomInt to -1, so each click is handled once; when it is not set, nothing changes.
    /// </summary>
    public static void CheckTutorialClick()
    {
        if (tutorialClickEvent)
        {
            tutorialClickEvent = false;
            tutorialCustomInt = -1;
        }
    }

    /// <summary>
    /// Fixed tutorial setup: three hero indices, one pet index, and the starting camera offset,
    /// rotation (30, 90, 0) and distance 7. These are instance fields, read through the single
    /// shared instance below.
    /// </summary>
    public class TutorialData
    {
        public int[] HERO_INDEX = new int[] { 10062, 10061, 10064 };
        public int PET_INDEX = 11001;
        public Vector3 CAMERA_INIT_OFF = new Vector3(0, 0, 0);
        public Vector3 CAMERA_INIT_ROT = new Vector3(30, 90, 0);
        public float CAMERA_INIT_DIST = 7;

        public TutorialData()
        {

        }
    }

    private static TutorialData _tutorialData = null;
    /// <summary>
    /// Creates the TutorialData on first read and returns the same instance afterwards, so changes
    /// to its fields are seen by every later reader.
    /// </summary>
    public static TutorialData tutorialData
    {
        get
        {
            if (_tutorialData == null)
            {
                _tutorialData = new TutorialData();
            }
            return _tutorialData;
        }
    }

    /// <summary>
    /// Builds a new AesEncrypter from the key on each call. It encrypts the UTF-8 bytes of str and
    /// returns them as a Base64 string.
    /// </summary>
    public static string getAesEncrype(string key, string str)
    {
        AesEncrypter crypter = new AesEncrypter(key);
        return Convert.ToBase64String(crypter.encrypt(System.Text.Encoding.UTF8.GetBytes(str)));
    }

    /// <summary>
    /// Takes the raw cipher bytes from a ByteArray, not a Base64 string, so output from
    /// getAesEncrype must be Base64-decoded before it comes back through here. The decrypted bytes
    /// are read as UTF-8.
    /// </summary>
    public static string getAesDecrypt(string key, ByteArray str)
    {
        AesEncrypter crypter = new AesEncrypter(key);
        return System.Text.Encoding.UTF8.GetString(crypter.decrypt(str.Bytes));
    }

    /// <summary>
    /// The game mode wins over the stored choice: PVP_5v5 and OpenWorld always read false, PVP_3v3
    /// always reads true. Other modes read USE_AUTO, which defaults to 1 (on). The setter stores
    /// the value in every mode, so a write made during a forced mode only takes effect after the
    /// mode changes.
    /// </summary>
    public static bool useAuto
    {
        get
        {
            switch (Extensions.InGameType)
            {
               case E_InGameType.PVP_5v5:
               case E_InGameType.OpenWorld:
                    return false;
                case E_InGameType.PVP_3v3:
                    return true;
            }
            return PlayerPrefs.GetInt("USE_AUTO", 1) == 1;
        }
        set { PlayerPrefs.SetInt("USE_AUTO", (value == true) ? 1 : 0); }
    }

    /// <summary>
    /// Reads USE_PETAUTO, which defaults to 1 (on); the setter stores 1 or 0.
    /// </summary>
    public static bool usePetAuto
    {
        get { return PlayerPrefs.GetInt("USE_PETAUTO", 1) == 1; }
        set { PlayerPrefs.SetInt("USE_PETAUTO", (value == true) ? 1 : 0); }
    }

    /// <summary>
    /// Always false in Siege, WorldBoss, PVPFriendly, PVP_5v5 and OpenWorld. Other modes read
    /// USE_SPEED_UP, which defaults to 0 (off). As with useAuto, the setter stores the value in
    /// every mode.
    /// </summary>
    public static bool useSpeedUp
    {
        get
        {
            switch (Extensions.InGameType)
            {
                case E_InGameType.Siege:
                case E_InGameType.WorldBoss:
                case E_InGameType.PVPFriendly:
                case E_InGameType.PVP_5v5:
                case E_InGameType.OpenWorld:
                    return false;
            }
            return PlayerPrefs.GetInt("USE_SPEED_UP", 0) == 1;
        }
        set { PlayerPrefs.SetInt("USE_SPEED_UP", (value == true) ? 1 : 0); }
    }

    /// <summary>
    /// Reads IS_NORMAL_FEED, which defaults to 1 (on).
    /// </summary>
    public static bool isNormalFeed
    {
        get { return PlayerPrefs.GetInt("IS_NORMAL_FEED", 1) == 1; }
        set { PlayerPrefs.SetInt("IS_NORMAL_FEED", (value == true) ? 1 : 0); }
    }

    /// <summary>
    /// Reading this property changes state. The first read on a device writes the First_Guest_Login
    /// key and returns true, and every later read returns false. Read it once and keep the result.
    /// </summary>
    public static bool isFirstGuestLogin
    {
        get
        {
            if (PlayerPrefs.HasKey("First_Guest_Login") == false)
            {
                PlayerPrefs.SetInt("First_Guest_Login", 1);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True for the five player-versus-player style modes: PVP_3v3, PVP_5v5, GuildBattle,
    /// PVPFriendly and Occupation.
    /// </summary>
    public static bool IsBattle()
    {        
        switch(Extensions.InGameType)
        {
            case E_InGameType.PVP_3v3:
            case E_InGameType.PVP_5v5:
            case E_InGameType.GuildBattle:
            case E_InGameType.PVPFriendly:
            case E_InGameType.Occupation:
                return true;
            default:
                return false;
        }
    }

    public static bool IsOccupation()
    {
        return Extensions.InGameType == E_InGameType.Occupation;
    }

    public static bool IsBattleSix()
    {
        return Extensions.InGameType == E_InGameType.PVP_5v5;
    }

    /// <summary>
    /// SystemInfo.systemMemorySize is reported in megabytes, so any device with less than 1024 MB
    /// counts as low.
    /// </summary>
    public static bool isLowDevice
    {
        get
        {
            if (SystemInfo.systemMemorySize < 1024)
                return true;
            return false;
        }
    }

    /// <summary>
    /// Id of the last server connected to, defaulting to 1 when never set. The per-server account,
    /// key and user-name keys add this id as a suffix.
    /// </summary>
    public static int ConnectServer
    {
        get { return PlayerPrefs.GetInt("Last_Connection_Server", 1); }
        set { PlayerPrefs.SetInt("Last_Connection_Server", value); }
    }

    /// <summary>
    /// Reads IS_SHORT_CAMERA, which defaults to 1 (on).
    /// </summary>
    public static bool isShortCamera
    {
        get { return PlayerPrefs.GetInt("IS_SHORT_CAMERA", 1) == 1; }
        set { PlayerPrefs.SetInt("IS_SHORT_CAMERA", (value == true) ? 1 : 0); }
    }

    /// <summary>
    /// Starts both skill locks for one side. For example, at Time.time 10 an Ally call sets
    /// allySkillTimer to 12 and autoAllySkillTimer to 13. AllyType values other than Ally and Enemy
    /// change nothing.
    /// </summary>
    public static void PlaySkill(AllyType _ht) {
        if (_ht == AllyType.Ally) {
            allySkillTimer = Time.time + SKILL_ONLY_ONE_COOLTIME;
            autoAllySkillTimer = Time.time + SKILL_AUTO_COOLTIME;
        }
        else if (_ht == AllyType.Enemy) {
            enemySkillTimer = Time.time + SKILL_ONLY_ONE_COOLTIME;
            autoEnemySkillTimer = Time.time + SKILL_AUTO_COOLTIME;
        }
    }

    /// <summary>
    /// True for the three modes played together with other players: PVPFriendly, Siege and
    /// OpenWorld.
    /// </summary>
    public static bool IsMultiDungeon
    {
        get
        {
            E_InGameType inGameType = Extensions.InGameType;
            return inGameType == E_InGameType.PVPFriendly
                || inGameType == E_InGameType.Siege
                || inGameType == E_InGameType.OpenWorld;
        }
    }

    /// <summary>
    /// -1 means no reset has been stored. The setter calls PlayerPrefs.Save at once, so the value
    /// is written even if the app stops soon after.
    /// </summary>
    public static int LastResetTime
    {
        get { return PlayerPrefs.GetInt("LAST_RESET_TIME", -1); }
        set
        {
            PlayerPrefs.SetInt("LAST_RESET_TIME", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Deletes per-tutorial completion keys. UI keys are named from UITutorialPart values 0 to 22,
    /// so only those first 23 values are cleared. It also clears INGAME_TUTORIAL_1 and _2, and the
    /// open-world start-spawn keys for both dungeons (with the default array,
    /// OPENWORLD_START_SPAWN_58001 and _58003).
    /// </summary>
    public static void ResetTutorial()
    {
        for (int i = 0; i < 23; i++)
        {
            PlayerPrefs.DeleteKey(string.Format("UI_TUTORIAL_{0}", Constant.ToEnum<UITutorialPart>(i)));
        }
        for (int i = 1; i <= 2; i++)
        {
            PlayerPrefs.DeleteKey(string.Format("INGAME_TUTORIAL_{0}", i));
        }
        PlayerPrefs.DeleteKey(string.Format("OPENWORLD_START_SPAWN_{0}", openWorldDungeon[0]));
        PlayerPrefs.DeleteKey(string.Format("OPENWORLD_START_SPAWN_{0}", openWorldDungeon[1]));
    }

    /// <summary>
    /// -1 means no message has been stored; the setter saves immediately, as LastResetTime does.
    /// </summary>
    public static int LineNoticeMessage
    {
        get { return PlayerPrefs.GetInt("LINE_NOTICE_MESSAGE", -1); }
        set
        {
            PlayerPrefs.SetInt("LINE_NOTICE_MESSAGE", value);
            PlayerPrefs.Save();
        }
    }
    
    /// <summary>
    /// Returns false when no server was ever saved, so ConnectServer's default of 1 is never used
    /// to guess an account. Otherwise it checks ServerAccountId plus the saved server id.
    /// </summary>
    public static bool HasAccountId
    {
        get
        {
            if(PlayerPrefs.HasKey("Last_Connection_Server") == false) 
                return false;
            return PlayerPrefs.HasKey(string.Format("ServerAccountId{0}", ConnectServer));
        }
    }

    /// <summary>
    /// Returns 0 when the key is missing, so check HasAccountId before relying on it.
    /// </summary>
    public static int ServerAccountId { get { return PlayerPrefs.GetInt(string.Format("ServerAccountId{0}", ConnectServer)); } }
    /// <summary>
    /// The key spelling "ServerAcountKey" must stay identical in this property, ServerAccountKey,
    /// SetServerKey and DeleteServerKey, or stored keys stop being found.
    /// </summary>
    public static bool HasAccountKey
    {
        get
        {
            if (PlayerPrefs.HasKey("Last_Connection_Server") == false)
                return false;
            return PlayerPrefs.HasKey(string.Format("ServerAcountKey{0}", ConnectServer));
        }
    }

    /// <summary>
    /// Returns an empty string when no key is stored; check HasAccountKey first.
    /// </summary>
    public static string ServerAccountKey { get { return PlayerPrefs.GetString(string.Format("ServerAcountKey{0}", ConnectServer)); } }

    public static bool HasUserName
    {
        get
        {
            if (PlayerPrefs.HasKey("Last_Connection_Server") == false)
                return false;
            return PlayerPrefs.HasKey(string.Format("ServerUserName{0}", ConnectServer));
        }
    }

    /// <summary>
    /// With worldId -1 it reads the name for ConnectServer. Otherwise it reads the name stored
    /// under that world id, or returns string.Empty when there is none, so a missing name always
    /// comes back as empty.
    /// </summary>
    public static string ServerUserName(int worldId = -1) {
        if (worldId == -1)
        {
            return PlayerPrefs.GetString(string.Format("ServerUserName{0}", ConnectServer));
        }
        else
        {
            if (PlayerPrefs.HasKey(string.Format("ServerUserName{0}", worldId)))
            {
                return PlayerPrefs.GetString(string.Format("ServerUserName{0}", worldId));
            }
            else
            {
                return string.Empty;
            }
        }
    }


    /// <summary>
    /// Clears account id, key and user name only for server ids 0 to 49; keys for higher ids
    /// remain. It also removes the Attence and NoticeDay keys and both open-world spawn keys.
    /// Last_Connection_Server is left alone, so ConnectServer keeps its value.
    /// </summary>
    public static void DeleteServerKey()
    {
        for (int i = 0; i < 50; i++)
        {
            if (PlayerPrefs.HasKey(string.Format("ServerAcountKey{0}", i)))
                PlayerPrefs.DeleteKey(string.Format("ServerAcountKey{0}", i));
            if (PlayerPrefs.HasKey(string.Format("ServerAccountId{0}", i)))
                PlayerPrefs.DeleteKey(string.Format("ServerAccountId{0}", i));
            if (PlayerPrefs.HasKey(string.Format("ServerUserName{0}", i)))
                PlayerPrefs.DeleteKey(string.Format("ServerUserName{0}", i));
        }
        
        PlayerPrefs.DeleteKey("Attence");
        PlayerPrefs.DeleteKey("NoticeDay");

        PlayerPrefs.DeleteKey(string.Format("OPENWORLD_START_SPAWN_{0}", openWorldDungeon[0]));
        PlayerPrefs.DeleteKey(string.Format("OPENWORLD_START_SPAWN_{0}", openWorldDungeon[1]));

    }

    /// <summary>
    /// Stores under the current ConnectServer id. It does not call PlayerPrefs.Save.
    /// </summary>
    public static void SetUserName(string userName)
    {
        PlayerPrefs.SetString(string.Format("ServerUserName{0}", ConnectServer), userName);
    }

    /// <summary>
    /// With worldId -1 it writes under ConnectServer. For example, with ConnectServer 3 the keys
    /// are ServerAccountId3, ServerAcountKey3 and ServerUserName3. All three values are written
    /// together, so the Has* checks agree after the call.
    /// </summary>
    public static void SetServerKey(int serverId, string serverKey, string userName, int worldId = -1)
    {
        int server = (worldId == -1) ? ConnectServer : worldId;
        PlayerPrefs.SetInt(string.Format("ServerAccountId{0}", server), serverId);
        PlayerPrefs.SetString(string.Format("ServerAcountKey{0}", server), serverKey);
        PlayerPrefs.SetString(String.Format("ServerUserName{0}", server), userName);
    }

    public static bool TestWon = true;

    /// <summary>
    /// The CBT publisher value always gets Korean. Otherwise all three Chinese system languages map
    /// to Taiwan, and any language not listed falls back to English. Unlike GetLanguageCode,
    /// Japanese gets English here.
    /// </summary>
    public static void SetLanguagebySystem()
    {        
        if (PublisherType == Globals.E_Publisher.QUARONIA_CBT)
        {
            Globals.curLanguage = LanguageType.Korean;
        }
        else
        {
            switch (UnityEngine.Application.systemLanguage)
            {
                case SystemLanguage.Korean: Globals.curLanguage = LanguageType.Korean; break;
                case SystemLanguage.English: Globals.curLanguage = LanguageType.English; break;
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.Chinese: Globals.curLanguage = LanguageType.Taiwan; break;
                case SystemLanguage.Thai: Globals.curLanguage = LanguageType.Thailand; break;
                case SystemLanguage.Indonesian: Globals.curLanguage = LanguageType.Indonesia; break;
                default: Globals.curLanguage = LanguageType.English; break;
            }
        }
    }

    /// <summary>
    /// Two-letter code from the device language, separate from curLanguage: it ignores
    /// PublisherType and maps Japanese to "jp". Unlisted languages give "us".
    /// </summary>
    public static string GetLanguageCode()
    {
        switch (UnityEngine.Application.systemLanguage)
        {
            case SystemLanguage.Korean: return "kr";
            case SystemLanguage.English: return "us";
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Chinese: return "tw";
            case SystemLanguage.Thai: return "th";
            case SystemLanguage.Indonesian: return "id";
            case SystemLanguage.Japanese: return "jp";            
            default: return "us";
        }
    }

    /// <summary>
    /// Builds a centred popup whose title and info come from localized words 5 and 6.
    /// LocalizationData.Instance must be ready before this is called.
    /// </summary>
    public static PopupData GetCloseText()
    {
        return new PopupData()
        {
            title = LocalizationData.Instance.GetInWord(5),
            info = LocalizationData.Instance.GetInWord(6),
            pivot = UIWidget.Pivot.Center
        };
    }

    /// <summary>
    /// Damage ratio by element. Fire, Ice and Nature form a cycle: Fire beats Nature, Nature beats
    /// Ice, Ice beats Fire, each at 1.2, and the reverse pairs give 0.8. For example, attacker Ice
    /// against defender Fire gives 1.2, and against Nature gives 0.8. Dark against Dark and Light
    /// against Light give 1.2. Every other pair, including same-element pairs within the cycle,
    /// gives 1.
    /// </summary>
    public static float GetElementToneRatio(E_ElementType attacker, E_ElementType defender)
    {
        if (attacker == E_ElementType.Att_Fire)
        {
            switch (defender)
            {
                case E_ElementType.Att_Ice: return 0.8f;
                case E_ElementType.Att_Nature: return 1.2f;
            }
        }
        else if (attacker == E_ElementType.Att_Ice)
        {
            switch (defender)
            {
                case E_ElementType.Att_Nature: return 0.8f;
                case E_ElementType.Att_Fire: return 1.2f;
            }
        }
        else if (attacker == E_ElementType.Att_Nature)
        {
            switch (defender)
            {
                case E_ElementType.Att_Fire: return 0.8f;
                case E_ElementType.Att_Ice: return 1.2f;
            }
        }
        else if (attacker == E_ElementType.Att_Dark)
        {
            if (defender == E_ElementType.Att_Dark)
                return 1.2f;
        }
        else if (attacker == E_ElementType.Att_Light)
        {
            if (defender == E_ElementType.Att_Light)
                return 1.2f;
        }

        return 1f;
    }

    /// <summary>
    /// Att_Ice uses the sprite named "water". Any value not listed, such as none, gets the pet
    /// icon.
    /// </summary>
    public static string GetElementSpriteName(E_ElementType _et)
    {
        switch (_et)
        {
            case E_ElementType.Att_Fire: return "element_icon_fire";
            case E_ElementType.Att_Ice: return "element_icon_water";
            case E_ElementType.Att_Light: return "element_icon_light";
            case E_ElementType.Att_Nature: return "element_icon_nature";
            case E_ElementType.Att_Dark: return "element_icon_dark";
            default: return "element_icon_pet";
        }
    }

    /// <summary>
    /// Maps the three styles to sprite names; any other style gives an empty string.
    /// </summary>
    public static string GetBattleStyleSpriteName(E_BattleStyle bs)
    {
        switch (bs)
        {
            case E_BattleStyle.Attack: return "Attack";
            case E_BattleStyle.Defence: return "Defense";
            case E_BattleStyle.Assist: return "Support";
        }

        return string.Empty;
    }

    /// <summary>
    /// Looks up the stat or leader key for each buff type. As in ToStringFromStat, Dex uses the DEF
    /// key. An unlisted type gives an empty string.
    /// </summary>
    public static string ToStringForBuffSkill(BuffSkillType _bst)
    {
        switch (_bst)
        {
            case BuffSkillType.Att:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.ATT);
            case BuffSkillType.Avoid:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.AVOID);
            case BuffSkillType.Dex:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.DEF);
            case BuffSkillType.Hit:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.HIT);
            case BuffSkillType.Hp:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.HP);
            case BuffSkillType.Speed:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.SPEED);


            case BuffSkillType.CooltimeReduction:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.COOLTIME_REDUCTION);
            case BuffSkillType.DebuffReduction:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.DEBUFF_REDUCTION);
            case BuffSkillType.MoveSpeed:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.MOVE_SPEED);
            case BuffSkillType.SkillAttack:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.SKILL_ATTACK);

            case BuffSkillType.AttackSpeed:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.ATTACK_SPEED);
            case BuffSkillType.Element:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.ELEMENT);
        }

        return string.Empty;
    }

    /// <summary>
    /// Support slots 0, 1 and 2 map to HP, ATT and DEF; any other index gives an empty string.
    /// </summary>
    public static string ToStringForSupport(int index)
    {
        switch (index)
        {
            case 0:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.HP);
            case 1:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.ATT);
            case 2:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.DEF);
        }

        return string.Empty;

    }

    /// <summary>
    /// Each leader type maps to one stat key, for example Magician to ELEMENT and Smith to
    /// SKILL_ATTACK. Other types give an empty string.
    /// </summary>
    public static string ToStringForLeaderSkill(E_LeaderType _lt)
    {
        switch (_lt)
        {
            case E_LeaderType.Cleric:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.HP);
            case E_LeaderType.Clown:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.SPEED);
            case E_LeaderType.Hunter:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.HIT);
            case E_LeaderType.Knight:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.DEF);
            case E_LeaderType.Magician:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.ELEMENT);
            case E_LeaderType.Smith:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.SKILL_ATTACK);
            case E_LeaderType.Warrior:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.ATT);
        }

        return string.Empty;
    }

    /// <summary>
    /// Costs for indices 0 to 4 are returned as display strings "10" to "200". Out-of-range indices
    /// give an empty string rather than a number.
    /// </summary>
    public static string GetResetConquerRuby(int index)
    {
        switch (index)
        {
            case 0:
                return "10";
            case 1:
                return "30";
            case 2:
                return "50";
            case 3:
                return "100";
            case 4:
                return "200";
        }
        return string.Empty;
    }

    /// <summary>
    /// Expects statType to hold at least two entries. When the second is None only the first stat
    /// is shown; otherwise both are joined as "first / second", each formatted by the
    /// three-argument ToStringFromStat.
    /// </summary>
    public static string ToStringFormEquipmentData(Equipment _ed)
    {
        if (_ed.Data.statType[1] == E_StatType.None)
        {
            return ToStringFromStat(_ed.Data.statType[0], _ed, 0);
        }

        return string.Format("{0} / {1}", ToStringFromStat(_ed.Data.statType[0], _ed, 0), ToStringFromStat(_ed.Data.statType[1], _ed, 1));

    }

    /// <summary>
    /// The literal keys match LocalizeIndexes: 84143 HP, 84144 ATT, 84145 DEF (used for Dex), 84146
    /// HIT, 84147 AVOID and 84148 SPEED. Other stats give an empty string.
    /// </summary>
    public static string ToStringFromStat(E_StatType _stat)
    {
        switch (_stat)
        {
            case E_StatType.HP:
                return LocalizationData.Instance.GetWord(84143);

            case E_StatType.Dex:
                return LocalizationData.Instance.GetWord(84145);

            case E_StatType.Att:
                return LocalizationData.Instance.GetWord(84144);

            case E_StatType.Speed:
                return LocalizationData.Instance.GetWord(84148);
               
            case E_StatType.Avoid:
                return LocalizationData.Instance.GetWord(84147);

            case E_StatType.Hit:
                return LocalizationData.Instance.GetWord(84146);

        }

        return string.Empty;
    }

    public static string ToStringFriendDay(int index)
    {
        switch (index)
        {
            case 0:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.FRIEND_TIME_0);
            case 1:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.FRIEND_TIME_1);
            case 2:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.FRIEND_TIME_2);
            case 3:
                return LocalizationData.Instance.GetWord(LocalizeIndexes.FRIEND_TIME_3);
        }

        return string.Empty;
    }


    /// <summary>
    /// Builds NGUI colour markup: [RRGGBB] starts a colour and [-] ends it. The name is shown in
    /// FFBF80 and the value in white. {1:0} rounds FinalStat to a whole number, so 12.6 shows as
    /// 13. All six stats share one format; any other stat gives an empty string.
    /// </summary>
    public static string ToStringFromStat(E_StatType stat, Equipment e, int index)
    {
        switch (stat)
        {
            case E_StatType.HP:
                return string.Format("[FFBF80]{0}[-] [FFFFFF]{1:0}[-]", StringExtension.GetStatName(stat), e.FinalStat(index));

            case E_StatType.Dex:
                return string.Format("[FFBF80]{0}[-] [FFFFFF]{1:0}[-]", StringExtension.GetStatName(stat), e.FinalStat(index));

            case E_StatType.Att:
                return string.Format("[FFBF80]{0}[-] [FFFFFF]{1:0}[-]", StringExtension.GetStatName(stat), e.FinalStat(index));

            case E_StatType.Speed:
                return string.Format("[FFBF80]{0}[-] [FFFFFF]{1:0}[-]", StringExtension.GetStatName(stat), e.FinalStat(index));

            case E_StatType.Avoid:
                return string.Format("[FFBF80]{0}[-] [FFFFFF]{1:0}[-]", StringExtension.GetStatName(stat), e.FinalStat(index));

            case E_StatType.Hit:
                return string.Format("[FFBF80]{0}[-] [FFFFFF]{1:0}[-]", StringExtension.GetStatName(stat), e.FinalStat(index));

        }

        return string.Empty;
    }

    /// <summary>
    /// The comparison uses basic stats, but the text shows FinalStat. gap2 starts as e's basic
    /// stat. If heroEquip has the same stat in this slot, gap2 becomes the difference, for example
    /// 50 - 40 = 10, which gives a green ▲. If the stat differs, gap2 is forced to 1, so it also
    /// shows ▲. With no heroEquip, any positive basic stat shows ▲. A negative result gives a red
    /// ▼, and zero gives yellow with no arrow.
    /// </summary>
    public static string ToStringFromStatGap(E_StatType stat, Equipment e, int index, Equipment heroEquip)
    {
        int gap = 0;
        int gap2 = gap;
        gap = gap2 = e.GetBasicStat(index);

        if (heroEquip != null)
        {
            if (stat == heroEquip.statOptions[index])
                gap2 -= heroEquip.GetBasicStat(index);
            else //key가 다를때
                gap2 = 1;
        }

        if (gap2 > 0)
        {
            return string.Format("[FFBF80]{0}[-] [AAFF00]{1:0} ▲[-]", StringExtension.GetStatName(stat), e.FinalStat(index));
        }
        else if (gap2 < 0)
        {
            return string.Format("[FFBF80]{0}[-] [FF4000]{1:0} ▼[-]", StringExtension.GetStatName(stat), e.FinalStat(index));
        }
        else
        {
            return string.Format("[FFBF80]{0}[-] [FFD400]{1:0}[-]", StringExtension.GetStatName(stat), e.FinalStat(index));
        }

    }

    /// <summary>
    /// The cast truncates toward zero. For example, stat1 10 and stat2 12.7 give a gap of 2 and a
    /// blue "(+2)". A difference of -0.9 becomes 0 and gives an empty string. A negative gap keeps
    /// its own minus sign inside red brackets.
    /// </summary>
    public static string ToStringGapColor(float stat1, float stat2)
    {
        int gap = (int)(stat2 - stat1);

        if (gap > 0)
            return string.Format("[0054FF](+{0})[-]", gap);

        if (gap < 0)
            return string.Format("[FF0000]({0})[-]", gap);

        return string.Empty;
    }
    /// <summary>
    /// Debuffs that stop all action: the six listed types, including Die. IsNotAttackDebuff adds
    /// Jump, KnockBack and Pull to these.
    /// </summary>
    public static bool IsNotActionDebuff(DebuffType dt)
    {
        switch(dt)
        {
            case DebuffType.AirBind:
            case DebuffType.IceBind:
            case DebuffType.Sleep:
            case DebuffType.Stun:
            case DebuffType.Petrification:
            case DebuffType.Die:
                return true;

            default:
                return false;
        }
    }
    /// <summary>
    /// Covers everything IsNotActionDebuff does plus Jump, KnockBack and Pull. IsNotMoveDebuff
    /// extends this set with LandBind.
    /// </summary>
    public static bool IsNotAttackDebuff(DebuffType dt)
    {
        switch (dt)
        {
            case DebuffType.AirBind:
            case DebuffType.IceBind:
            case DebuffType.Jump:
            case DebuffType.KnockBack:
            case DebuffType.Petrification:
            case DebuffType.Pull:
            case DebuffType.Sleep:
            case DebuffType.Stun:
            case DebuffType.Die:
                return true;

            default:
                return false;
        }
    }
    /// <summary>
    /// The widest of the three sets. LandBind is found only here, so a land-bound unit cannot move
    /// but can still attack and act.
    /// </summary>
    public static bool IsNotMoveDebuff(DebuffType dt)
    {
        switch (dt)
        {
            case DebuffType.AirBind:
            case DebuffType.IceBind:
            case DebuffType.Jump:
            case DebuffType.KnockBack:
            case DebuffType.LandBind:
            case DebuffType.Petrification:
            case DebuffType.Pull:
            case DebuffType.Sleep:
            case DebuffType.Stun:
            case DebuffType.Die:
                return true;

            default:
                return false;
        }
    }
}
