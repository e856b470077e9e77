using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Player "3" changed state to "1" (with bed "2" when sleeping). The player's own state is set
// when it is sent, and its bare reply has no "3".
public class ChangeRoomHeroStatusHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ChangeRoomHeroStatus; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (!sfsParams.ContainsKey("3") || sfsParams.GetInt("3") == GameDataManager.Instance.userInfo.ID)
            return true;

        int bedIndex = sfsParams.ContainsKey("2") ? sfsParams.GetByte("2") : 0;
        NonCreateSingleton<MultiManager>.Instance.SetStatus(sfsParams.GetInt("3"), (ePlayerStatus)sfsParams.GetByte("1"), bedIndex);

        return true;
    }
}
