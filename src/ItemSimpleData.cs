using Sfs2X.Entities.Data;

// An owned item count: "1" int itemId, "2" int count.
public class ItemSimpleData
{
    public int itemId;
    public int count;

    public ItemSimpleData(ISFSObject obj)
    {
        itemId = obj.GetInt("1");
        count = obj.GetInt("2");
    }
}
