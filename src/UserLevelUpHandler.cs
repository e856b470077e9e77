using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The account reached a new level ("1"); in town the level-up window shows it.
public class UserLevelUpHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.UserLevelUp; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        UserInfo user = GameDataManager.Instance.userInfo;
        user.Level = sfsParams.GetInt("1");
        if (Globals.isTown)
            BaseUIManager<LevelUpUIManager>.Instance.levelUpWindow.ShowWindow(user.Level);

        return true;
    }
}
