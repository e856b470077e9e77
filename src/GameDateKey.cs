// Key of a server date in GameDataManager.TimeDateList.
public class GameDateKey
{
    /// <summary>
    /// The codes are the date ids the server sends in update key "14". They must match the server.
    /// </summary>
    public static readonly GameDateKey LAST_GUILD_EXIT_DATE = new GameDateKey(0);
    public static readonly GameDateKey GUILD_BUFF_END_TIME = new GameDateKey(1);
    public static readonly GameDateKey RUBY_DIVISION_END = new GameDateKey(2);
    public static readonly GameDateKey LAST_CHAPTER_OCCUPTAION_DATE = new GameDateKey(3);

    private readonly int code;

    /// <summary>
    /// The constructor is private, so only the keys declared here exist.
    /// </summary>
    private GameDateKey(int code)
    {
        this.code = code;
    }

    public int getCode()
    {
        return code;
    }
}
