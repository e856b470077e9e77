// Index of a user stat in GameDataManager.StatDataList (the userStat array the server sends).
public class GameStatKey
{
    /// <summary>
    /// Each code is an index into StatDataList. Update key "13" writes {"1" code, "2" value} pairs
    /// into it. The codes must follow the server's userStat order, with no gaps from 0 to 27.
    /// </summary>
    public static readonly GameStatKey LOGIN_BONUS_FLAG = new GameStatKey(0);
    public static readonly GameStatKey VIP_DAILY_REWARD = new GameStatKey(1);
    public static readonly GameStatKey FRIEND_DAILY_REQUEST_COUNT = new GameStatKey(2);
    public static readonly GameStatKey FRINED_DAILY_DELETE_COUNT = new GameStatKey(3);
    public static readonly GameStatKey PVP_5v5_COUNT = new GameStatKey(4);
    public static readonly GameStatKey GASHA_LOTTO_HERO_COUNT = new GameStatKey(5);
    public static readonly GameStatKey CURENT_GUILD_BUFF = new GameStatKey(6);
    public static readonly GameStatKey FIRST_PAYMENT_REWARD_STATE = new GameStatKey(7);
    public static readonly GameStatKey IS_DIAFUND_PAYMENT = new GameStatKey(8);
    public static readonly GameStatKey DIA_FUND_REWARD_STATE = new GameStatKey(9);
    public static readonly GameStatKey RUBY_DIVISION_COUNT = new GameStatKey(10);
    public static readonly GameStatKey IS_GET_LEVEL_UP_REWARD1 = new GameStatKey(11);
    public static readonly GameStatKey IS_GET_LEVEL_UP_REWARD31 = new GameStatKey(12);
    public static readonly GameStatKey IS_GET_NORMAL_CLEAR_REWARD = new GameStatKey(13);
    public static readonly GameStatKey IS_GET_HARD_CLEAR_REWARD = new GameStatKey(14);
    public static readonly GameStatKey IS_GET_HELL_CLEAR_REWARD = new GameStatKey(15);
    public static readonly GameStatKey DUNGEON_WEEKLY_CLEAR_LEVEL = new GameStatKey(16);
    public static readonly GameStatKey DUNGEON_INFINITE_CURRENT_LEVEL = new GameStatKey(17);
    public static readonly GameStatKey INFINITY_TOWER_CONQUER_FLAG = new GameStatKey(18);
    public static readonly GameStatKey DUNGEON_DAILY_MAX_LEVEL_1 = new GameStatKey(19);
    public static readonly GameStatKey DUNGEON_DAILY_MAX_LEVEL_2 = new GameStatKey(20);
    public static readonly GameStatKey DUNGEON_DAILY_MAX_LEVEL_3 = new GameStatKey(21);
    public static readonly GameStatKey DUNGEON_DAILY_CUR_DUNGEON_INDEX1 = new GameStatKey(22);
    public static readonly GameStatKey DUNGEON_DAILY_CUR_DUNGEON_INDEX2 = new GameStatKey(23);
    public static readonly GameStatKey DUNGEON_DAILY_CUR_DUNGEON_INDEX3 = new GameStatKey(24);
    public static readonly GameStatKey DUNGEON_DAILY_BOSS_HP1 = new GameStatKey(25);
    public static readonly GameStatKey DUNGEON_DAILY_BOSS_HP2 = new GameStatKey(26);
    public static readonly GameStatKey DUNGEON_DAILY_BOSS_HP3 = new GameStatKey(27);

    private readonly int code;

    /// <summary>
    /// The constructor is private, so the key set is closed. A new stat needs a new field with the
    /// server's index.
    /// </summary>
    private GameStatKey(int code)
    {
        this.code = code;
    }

    public int getCode()
    {
        return code;
    }
}
