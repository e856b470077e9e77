using Sfs2X.Entities.Data;

public class BossMeterData
{
    public int uid;
    public string name;
    public long score;

    public BossMeterData(ISFSObject obj)
    {
        // The fields map to reply keys "1" to "3" in declared order.
        uid = obj.GetInt("1");
        name = obj.GetUtfString("2");
        score = obj.GetLong("3");
    }
}
