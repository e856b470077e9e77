using Sfs2X.Core;

// A new mail arrived: the mail mark comes on.
public class UserReceivedNewMailHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.UserReceivedNewMail; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        // The flag is set in every scene; outside town the mark waits for the next notice refresh.
        GameDataManager.Instance.IsNewMail = true;
        if (Globals.isTown)
            TownUIManager.Instance.topMenuWindow.InvalidateNotice();

        return true;
    }
}
