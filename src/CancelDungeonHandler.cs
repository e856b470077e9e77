using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The dungeon was given up; the action waiting for it (going back to town) runs once.
public class CancelDungeonHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.CancelDungeon; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            return true;

        if (Protocol.ServerCallbackEvent != null)
        {
            Protocol.ServerCallbackEvent();
            Protocol.ServerCallbackEvent = null;
        }

        return true;
    }
}
