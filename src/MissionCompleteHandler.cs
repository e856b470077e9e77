using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Mission "1" reached its goal: its group gets the new mark.
public class MissionCompleteHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.MissionComplete; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        // The pending server check ends before the params are read.
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        MissionDataHelper.Instance.CompleteMission(sfsParams.GetInt("1"));
        // Only the town shows the top menu notice.
        if (Globals.isTown)
            TownUIManager.Instance.topMenuWindow.InvalidateNotice();

        return true;
    }
}
