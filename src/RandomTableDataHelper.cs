/*
 * Reads the random table from the game database into randomArr once SetDataLoad runs; a null
 * result leaves randomArr null.
 */
using Script.Data.DNData;

public class RandomTableDataHelper
{
	private static RandomTableDataHelper instance;
	public int[] randomArr;
	#region Constructor
    public RandomTableDataHelper()
    {
    }
    #endregion
    #region View Methods
    public static RandomTableDataHelper Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RandomTableDataHelper();
            }
            return instance;
        }
    }
    public void SetDataLoad()
    {
		randomArr = SQLiteManager.Instance.GameDatabase.GetRandomTable();
        if (randomArr == null) return;
	}
    #endregion
}
