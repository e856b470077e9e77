/// <summary>
/// Holds string constants for the game, grouped by kind: object tags, layer names, scene names,
/// client preference keys and sprite names. Code can refer to these fixed names instead of
/// repeating the literals. Each member is a C# const, so its value is copied into every place that
/// uses it at compile time, and it can serve as a case label in a switch. Some preference keys
/// contain a {0} placeholder and need formatting before use. This class holds the tag names.
/// </summary>
public class Tags
{
	public const string Player = "Player";
	public const string Monster = "Monster";
    public const string MonsterWave = "MonsterWave";

    public const string Boss = "Boss";

	public const string Center = "Center";
	/// <summary>
	/// "MainCamera" is Unity's built-in tag for the main camera, so this value has to stay as it is
	/// for tag checks to find that camera.
	/// </summary>
	public const string CAMERA = "MainCamera";
}

/// <summary>
/// These are layer names, not tags. Player and Monster have the same text as the matching Tags
/// constants, but Unity keeps tags and layers in separate lists, so each list needs its own
/// constant.
/// </summary>
public class Layers
{
	public const string Player = "Player";
	public const string Monster = "Monster";
	public const string PlayerAttack = "PlayerAttack";
	public const string MonsterAttack = "MonsterAttack";
	public const string AlterImage = "AlterImage";
	public const string TownMovable = "TownMovable";
	public const string Render = "Render";
	public const string Focus = "Focus";
	public const string UI = "UI";
}

/// <summary>
/// Scene identifiers where the constant name and its text often differ, for example LOBBY_TOWN is
/// "Lobby_Town_RE" and WORLD_BOSS is "World_Ome". Search by the value when tracing which scene is
/// meant.
/// </summary>
public class SceneName
{
	public const string INTRO = "Intro";
    public const string FISH = "Fish";

    public const string LOBBY = "Lobby";
	public const string LOBBY_TOWN = "Lobby_Town_RE";
	public const string LOBBY_GUILD = "guildtown_RE";

    public const string CHAPTER1 = "Chapter1";
    public const string CHAPTER2 = "Chapter2";
    public const string CHAPTER3 = "Chapter3";
    public const string CHAPTER4 = "Chapter4";
    public const string CHAPTER5 = "Chapter5";
    public const string CHAPTER6 = "Chapter6";
    public const string CHAPTER7 = "Chapter7";

    //오픈월드 (1챕터 있는 버전)
    public const string OPEN_WORLD = "Chapter1_OpenWorld";
    /// <summary>
    /// The Lv1 to Lv4 scenes use a different naming pattern from the OPEN_WORLD0_x set further
    /// down. The two sets are separate strings.
    /// </summary>
    public const string OPEN_WORLD1 = "openworld_Lv1";
    public const string OPEN_WORLD2 = "openworld_Lv2";
    public const string OPEN_WORLD3 = "openworld_Lv3";
    public const string OPEN_WORLD4 = "openworld_Lv4";

    public const string TEST_MAP = "TestMap";

    //3대3 컨텐츠
    public const string BATTLE3 = "Battle3";
    public const string BATTLE6 = "Battle6";

    public const string GUILD_BATTLE = "GuildBattle";
    public const string FRIEND_BATTLE = "FriendBattle";

    public const string SIEGE = "SiegeAttack";

    /// <summary>
    /// This value and WEEK_DUNGEON1 both end in "AttackWave" but are different strings. The "WeeK"
    /// prefix below has mixed case, and ordinary string comparison is case-sensitive, so that
    /// casing must be kept exactly.
    /// </summary>
    public const string INFINITY_TOWER = "Infinite_AttackWave";

    public const string WORLD_BOSS = "World_Ome";

    //던전
    public const string DAILY_DUNGEON1 = "Dungeon_DarkLab";
    public const string DAILY_DUNGEON2 = "Dungeon_IceStone";
    public const string DAILY_DUNGEON3 = "Dungeon_Shrine";
    public const string DAILY_DUNGEON4 = "Dungeon_SkyTower";

    //주간컨텐츠
    public const string WEEK_DUNGEON1 = "WeeK_AttackWave";
    public const string WEEK_DUNGEON2 = "WeeK_EndureWave";
    public const string WEEK_DUNGEON3 = "WeeK_GetCoin";
    public const string WEEK_DUNGEON4 = "WeeK_GuardNPC";
    public const string WEEK_DUNGEON5 = "WeeK_HoldTime";
    public const string WEEK_DUNGEON6 = "WeeK_KillBoss";
    public const string WEEK_DUNGEON7 = "WeeK_TimeAttack";



    //길드던전
    public const string GUILD_DUNGEON1 = "GuildDungeon_Lv1";
    public const string GUILD_DUNGEON2 = "GuildDungeon_Lv2";
    public const string GUILD_DUNGEON3 = "GuildDungeon_Lv3";

    //오픈월드
    public const string OPEN_WORLD0_1 = "openworld00_1";
    public const string OPEN_WORLD0_2 = "openworld00_2";
    public const string OPEN_WORLD0_3 = "openworld00_3";
    public const string OPEN_WORLD0_4 = "openworld00_4";
}

/// <summary>
/// Keys for values the client stores locally. A key with no placeholder is used as written. A key
/// containing {0} has to go through string.Format first, so each index gets its own key.
/// </summary>
public class ClientPrefs
{
	/// <summary>
	/// For example, string.Format(OPENWORLD_START_SPAWN, 3) gives "OPENWORLD_START_SPAWN_3".
	/// INGAME_TUTORIAL works the same way.
	/// </summary>
	public const string OPENWORLD_START_SPAWN	= "OPENWORLD_START_SPAWN_{0}";
	public const string INGAME_TUTORIAL			= "INGAME_TUTORIAL_{0}";
	public const string UI_TUTORIAL				= "MAIN_UI_TUTORIAL";


	public const string OPTION_BGM				= "OPTION_BGM";
	public const string OPTION_SOUND			= "OPTION_SOUND";
	public const string OPTION_UI				= "OPTION_UI";
	public const string OPTION_EFFECT			= "OPTION_EFFECT";
    public const string TUTORIAL_WEEK           = "TUTORIAL_WEEK";
	public const string TUTORIAL_DAILY          = "TUTORIAL_DAILY";
	public const string TUTORIAL_INFINITY       = "TUTORIAL_INFINITY";
	public const string TUTORIAL_BATTLE3        = "TUTORIAL_BATTLE3";
	public const string TUTORIAL_BATTLE5        = "TUTORIAL_BATTLE5";
	public const string TUTORIAL_COLLECTION     = "TUTORIAL_COLLECTION";
	public const string TUTORIAL_PIECE          = "TUTORIAL_PIECE";
    public const string TUTORIAL_ELEMENTBUFF    = "TUTORIAL_ELEMENTBUFF";
	public const string TUTORIAL_DISPATCH       = "TUTORIAL_DISPATCH";
	public const string TUTORIAL_TRAINING       = "TUTORIAL_TRAINING";
	public const string STAGE_SAVE_CHAPTER		= "STAGE_SAVE_CHAPTER";
	public const string STAGE_SAVE_STAGE		= "STAGE_SAVE_STAGE";
    public const string STAGE_SAVE_BALANCE      = "STAGE_SAVE_BALANCE";
    public const string ONE_HERO_SET            = "ONE_HERO_SET";

	public const string SERVER_TYPE				= "server_type";
	public const string RES_VER					= "res_ver";
	public const string VIDEO_PLAY				= "VideoPlay";
	public const string USER_EMAIL     = "UserEmail";

	public const string AUTO_LOGIN     = "AUTO_LOGIN";

	public const string AUTO_LOGIN_TYPE = "AUTO_LOGIN_TYPE";

	public const string CHAT_BLOCK = "Chat_Block";

	public const string LAST_CONNECTION_SERVER = "Last_Connection_Server";

	public const string FIRST_GUEST_LOGIN	= "First_Guest_Login";

	public const string PROVISION_AGREE = "ProvisionAgree";

	public const string OCCUPATION_HERO_SET = "OccupationHeroSet";
	public const string OCCUPATION_HERO_SET_HELL = "OccupationHeroSetHell";

	/// <summary>
	/// The {0} sits right after the text with no separator, so string.Format(SERVER_ACCOUNT_KEY, 2)
	/// gives "ServerAcountKey2". The spelling is part of the key, and any change to it produces a
	/// different key string.
	/// </summary>
	public const string SERVER_ACCOUNT_KEY = "ServerAcountKey{0}";
	public const string SERVER_ACCOUNT_ID = "ServerAccountId{0}";
	public const string SERVER_USER_NAME = "ServerUserName{0}";

	public const string ENERGE_ID = "EnergeId";

	public const string HONER_ID = "HonerId";

	public const string NOTICE_DAY = "NoticeDay";

	public const string ATTENCE = "Attence";

	public const string REPEAT_HERO_MAX = "RepeatHeroMax";
}

/// <summary>
/// Sprite names looked up by their text. Several groups run in numbered series, so the suffix
/// selects the variant within a group.
/// </summary>
public class GlobalSpriteName
{
	/// <summary>
	/// These short style names ("Attack", "Defense", "Support") are separate from the BATTLESTYLE_
	/// icon names below. Changing one group does not change the other.
	/// </summary>
	public const string BATTLE_STYLE_ATTACK = "Attack";
	public const string BATTLE_STYLE_DEFENCE = "Defense";
	public const string BATTLE_STYLE_ASSIST  = "Support";

	//Ability
	public const string ELEMENT_NONE = "element_icon_pet";
	public const string ELEMENT_FIRE = "element_icon_fire";
	public const string ELEMENT_ICE = "element_icon_water";
	public const string ELEMENT_LIGHT = "element_icon_light";
	public const string ELEMENT_NATURE = "element_icon_nature";
	public const string ELEMENT_DARK = "element_icon_dark";
	public const string ELEMENT_FIRE2 = "element_icon_fire2";
	public const string ELEMENT_ICE2 = "element_icon_water2";
	public const string ELEMENT_LIGHT2 = "element_icon_light2";
	public const string ELEMENT_NATURE2 = "element_icon_nature2";
	public const string ELEMENT_DARK2 = "element_icon_dark2";
	public const string ELEMENT_EMPTY = "element_empty";


	//HeroObject
	public const string BATTLESTYLE_DEFENCE = "battlestyle_icon_defence";
	public const string BATTLESTYLE_ATTACK1 = "battlestyle_icon_attack1";
	public const string BATTLESTYLE_ATTACK2 = "battlestyle_icon_attack2";
	public const string BATTLESTYLE_SUPPORT = "battlestyle_icon_support";
	public const string BASE_GRADE = "icon_star_3_2";
	public const string EXTRA_GRADE = "icon_star_3";
	public const string NORMAL_ITEM_FRAME = "character";
	public const string PIECE_ITEM_FRAME = "character_piece";

	public const string STAGE_STAR_ON =  "stage_star_1";
	public const string STAGE_STAR_OFF =  "stage_star_2";

	/// <summary>
	/// The four TRANSCENDENCE steps, from normal to three, line up one to one with the four
	/// TRANSCENDENCE_BASE names below.
	/// </summary>
	public const string TRANSCENDENCE_NORMAL = "ui_star_grade_001";
	public const string TRANSCENDENCE_ONE = "ui_star_grade_002";
	public const string TRANSCENDENCE_TWO = "ui_star_grade_003";
	public const string TRANSCENDENCE_THREE = "ui_star_grade_004";

	public const string TRANSCENDENCE_BASE_NORMAL = "hero_star_b";
	public const string TRANSCENDENCE_BASE_ONE = "hero_star1_b";
	public const string TRANSCENDENCE_BASE_TWO = "hero_star2_b";
	public const string TRANSCENDENCE_BASE_THREE = "hero_star3_b";

	public const string CHAPTER_STAR_1 = "icon_chapter1_1";
	public const string CHAPTER_STAR_2 = "icon_chapter2_1";
	public const string CHAPTER_STAR_3 = "icon_chapter3_1";
	public const string CHAPTER_STAR_4 = "icon_chapter4_1";
	public const string CHAPTER_STAR_5 = "icon_chapter5_1";
	public const string CHAPTER_STAR_6 = "icon_chapter6_1";
	public const string CHAPTER_STAR_7 = "icon_chapter7_1";

	public const string GRADE_BACK_1 = "slot_back1";
	public const string GRADE_BACK_2 = "slot_back2";
	public const string GRADE_BACK_3 = "slot_back3";
	public const string GRADE_BACK_4 = "slot_back4";
	public const string GRADE_BACK_5 = "slot_back5";
	public const string GRADE_BACK_6 = "slot_back6";

	public const string MONEY_CARROT = "ui_icon_money_carrot";
	public const string MONEY_CLOVER = "ui_icon_money_clover";
	public const string MONEY_GEM = "ui_icon_money_gem";
	public const string MONEY_GOLD = "ui_icon_money_gold";
	public const string MONEY_EVOLUTION = "ui_icon_money_evolution";
	public const string MONEY_FEED_NORMAL = "ui_icon_money_feed_001";
	public const string MONEY_FEED_RARE = "ui_icon_money_feed_002";
	public const string MONEY_SKILLPOINT = "ui_icon_money_skillpoint";
	public const string MONEY_TSTONE1 = "ui_icon_money_tstone_001";
	public const string MONEY_TSTONE2 = "ui_icon_money_tstone_002";
	public const string MONEY_TSTONE3 = "ui_icon_money_tstone_003";
	public const string MONEY_TSTONE4 = "ui_icon_money_tstone_004";
	public const string MONEY_TSTONE5 = "ui_icon_money_tstone_005";

	public const string MONEY_SUMMONSTONE1 = "ui_icon_summonsstone_001";
	public const string MONEY_SUMMONSTONE2 = "ui_icon_summonsstone_002";
	public const string MONEY_SUMMONSTONE3 = "ui_icon_summonsstone_003";
	public const string MONEY_SUMMONSTONE4 = "ui_icon_summonsstone_004";
	public const string MONEY_SUMMONSTONE5 = "ui_icon_summonsstone_005";
	public const string MONEY_SUMMONSTONE6 = "ui_icon_summonsstone_006";

	public const string MONEY_ENHANCESTONE1 = "ui_icon_enhancestone_001";
	public const string MONEY_ENHANCESTONE2 = "ui_icon_enhancestone_002";
	public const string MONEY_ENHANCESTONE3 = "ui_icon_enhancestone_003";
	public const string MONEY_ENHANCESTONE4 = "ui_icon_enhancestone_004";
	public const string MONEY_ENHANCESTONE5 = "ui_icon_enhancestone_005";
	public const string MONEY_ENHANCESTONE6 = "ui_icon_enhancestone_006";

	public const string MONEY_ATTRIBUTE = "ui_icon_money_attributebuff";
	public const string MONEY_JOB = "ui_icon_money_jobbuff";
	/// <summary>
	/// CARROT and CLOVER repeat the exact text of MONEY_CARROT and MONEY_CLOVER, so both names
	/// point to the same sprite. Editing one constant does not update its twin.
	/// </summary>
	public const string CARROT = "ui_icon_money_carrot";
	public const string CLOVER = "ui_icon_money_clover";
}
