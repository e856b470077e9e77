public class MyVIP
{
    public int curLevel;
    public int curExp;

    public bool isMaxLevel
    {
        // Max level when the table has no entry for curLevel + 1.
        get { return VIPDataHelper.Instance.GetVIP(curLevel + 1) == null; }
    }
}
