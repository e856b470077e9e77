namespace SealServerCommon.DataWraper.Guild
{
    // A guild history entry, as HistoryWindow.SetGuildHistoryList takes a page of them.
    public class GuildHistroyWrapper
    {
    }
}
