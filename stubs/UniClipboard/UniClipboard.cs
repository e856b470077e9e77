// Replacement for UniClipboard: a clipboard kept inside the process, as there is no device clipboard here.
public static class UniClipboard
{
    private static string text;

    public static void SetText(string str)
    {
        text = str;
    }
}
