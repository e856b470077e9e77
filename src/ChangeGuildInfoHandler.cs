using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The guild's information changed: "1" carries it as GetMyGuildInfo does.
public class ChangeGuildInfoHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ChangeGuildInfo; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        // Every reply ends the pending server check first, before any of its contents are read.
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // The nested object under "1" is passed on, not the outer params.
        GuildData.Instance.SetGuildInfo(sfsParams.GetSFSObject("1"));

        return true;
    }
}
