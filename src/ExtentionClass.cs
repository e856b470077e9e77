/*
 * Extension that empties a StringBuilder and releases its allocated capacity.
 */
using System.Text;

public static class ExtentionClass{

    public static void Clear(this StringBuilder value)
    {
        value.Length = 0;
        value.Capacity = 0;       
    }
}
