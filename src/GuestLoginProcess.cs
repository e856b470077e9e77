/*
 * Logs in as a guest, sending the UUID held by LoginManager as UserEmail before setting
 * AuthConnect and calling the base login().
 */
using UnityEngine;

public class GuestLoginProcess : LoginProcessBase
{
    public override void Init()
    {
    }

    public override void Destroy()
    {
    }

    public override void Login()
    {
        NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = NonCreateSingleton<LoginManager>.Instance.UUID;
        // The UserEmail preference stores the text of the ID input field, and InputLoginProcess
        // compares typed IDs against that key.
        PlayerPrefs.SetString("UserEmail", IntroUIManager.Instance.introWindow.loginSlot.existIdInput.value);

        NonCreateSingleton<NetworkManager>.Instance.CurrentConnectionState = ConnectionState.AuthConnect;
        login();
    }

    public override void Logout()
    {
        base.Logout();
    }
}
