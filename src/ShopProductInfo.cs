/// <summary>
/// One shop slot: index is the ShopData id and isSoldout the sold-out flag.
/// </summary>
public class ShopProductInfo
{
    public int index;
    public bool isSoldout;
}
