// Stand-in for UniClipboard: there is no device clipboard here, so copied text goes nowhere.
public static class UniClipboard
{
    public static void SetText(string str)
    {
    }
}
