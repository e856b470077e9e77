using Sfs2X.Entities.Data;

public class ChangeAddedStatData
{
    public int uid;
    public int[] stat;

    // "1": the user whose heroes change, "2": their stats in Hero.SetFixedAddedStat order.
    public ChangeAddedStatData(ISFSObject obj)
    {
        uid = obj.GetInt("1");
        stat = obj.GetIntArray("2");
    }

    public void Renew()
    {
        NonCreateSingleton<MultiManager>.Instance.ChangeHeroStat(this);
    }
}
