using Script.Data.Enum;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The daily reset passed: daily missions start over, and the weekly ones too when "1" is true;
// the next reset times move on and the marble board is asked again.
public class ResetDailyHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ResetDaily; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        MissionDataHelper.Instance.ResetMission(MissionGroup.Daily);
        GameKeyManager.Instance.ResetServerHour();
        if (sfsParams.GetBool("1"))
        {
            MissionDataHelper.Instance.ResetMission(MissionGroup.Weekly);
            GameKeyManager.Instance.ResetServerDayOfWeek();
        }
        MarbleDataHelper.Instance.ResetDaily();
        if (Globals.isTown)
            TownUIManager.Instance.topMenuWindow.InvalidateNotice();

        return true;
    }
}
