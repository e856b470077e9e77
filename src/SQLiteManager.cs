using GameDB;

public class SQLiteManager
{
    private static SQLiteManager instance;

    public static SQLiteManager Instance
    {
        get
        {
            if (instance == null) instance = new SQLiteManager();
            return instance;
        }
    }

    public GameDatabase GameDatabase;

    /// <summary>
    /// Path of DataDB. Open reads GameDB from the same folder instead.
    /// </summary>
    public string DataDBPath
    {
        get { return Constant.persistentDataPath + Constant.Resource.DataPath + "DataDB"; }
    }

    public void Open(string key)
    {
        // Any database already open is closed first, so reopening never leaves two handles.
        if (GameDatabase != null) GameDatabase.Close();
        GameDatabase = new GameDatabase(Constant.persistentDataPath + Constant.Resource.DataPath + "GameDB", key);
    }
}
