using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "1" shows emoticon "2".
public class SendEmoticonHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.SendEmoticon; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        // The server check ends first, as in the other push handlers.
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        NonCreateSingleton<MultiManager>.Instance.OnEmoticon(sfsParams.GetInt("1"), sfsParams.GetByte("2"));

        return true;
    }
}
