using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The leader hero is now the hero with netId "1".
public class SetLeaderHeroHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.SetLeaderHero; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        // This runs before the failure test, so the check ends even when the reply failed.
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            return true;

        GameDataManager.Instance.userInfo.LeaderID = sfsParams.GetInt("1");
        // Outside town, only the stored LeaderID changes.
        if (Globals.isTown)
            TownUIManager.Instance.topMenuWindow.SetIcon();

        return true;
    }
}
