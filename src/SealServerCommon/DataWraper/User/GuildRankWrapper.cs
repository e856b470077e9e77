namespace SealServerCommon.DataWraper.User
{
    // A guild ranking entry, as GuildRankWindow.SetGuildRankList takes a page of them.
    public class GuildRankWrapper
    {
    }
}
