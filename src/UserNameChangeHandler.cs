using System;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The nickname was accepted: on the intro screen the new account goes on to the opening cut
// scene, in town the nickname popup closes.
public class UserNameChangeHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.UserNameChange; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            return true;

        if (Extensions.IsCurrentScene("Intro"))
        {
            IntroUIManager.Instance.introWindow.NicNameChange();
            return true;
        }

        var popup = BaseUIManager<UserInfoUIManager>.Instance.nicknameChangePopup;
        UserInfo user = GameDataManager.Instance.userInfo;
        user.NicName = popup.nameInp.value;
        user.LastNameChangeDate = DateTime.Now;
        Globals.SetUserName(user.NicName);
        popup.CancelButtonClick();

        return true;
    }
}
