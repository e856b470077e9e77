// Stand-in for the Naver Cafe SDK (GLink): the cafe pages are an outside service, so opening them shows nothing here.
public class GLink
{
    private static readonly GLink instance = new GLink();

    public static GLink sharedInstance()
    {
        return instance;
    }

    public void executeHome()
    {
    }

    public void executeNotice()
    {
    }
}
