namespace SealServerCommon.DataWraper.Guild
{
    // A guild board post, as BoardWindow.SetGuildBoardList takes a page of them.
    public class GuildBoardWrapper
    {
    }
}
