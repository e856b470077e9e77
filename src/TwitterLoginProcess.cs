/*
 * Runs the Twitter login through the TwitterGameManager singleton: Init and Destroy add and remove
 * the session handler, and a returned session fills LoginManager and the server info before the
 * shared login() saves the auto-login state.
 */
using UnityEngine;
using TwitterKit.Unity;

public class TwitterLoginProcess : LoginProcessBase
{
    public override void Destroy()
    {
        Singleton<TwitterGameManager>.Instance.OnLogin -= this.onTwitterLogin;
    }

    public override void Init()
    {
        Singleton<TwitterGameManager>.Instance.OnLogin += this.onTwitterLogin;
    }

    public override void Login()
    {
        AdbrixManager.Instance.FirstTimeExperience("TwitterConnect");
        Singleton<TwitterGameManager>.Instance.Login();
    }

    public override void Logout()
    {
        // Clears the saved login data before signing out of Twitter.
        base.Logout();
        Singleton<TwitterGameManager>.Instance.Logout();
    }

    private void onTwitterLogin(TwitterSession session)
    {
        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
        // A null session counts as a failure and logs out through LoginManager.
        if(session != null)
        {
			AdbrixManager.Instance.FirstTimeExperience("TwitterConnectSuccess");
            LoginManager.Instance.AccessToken = session.authToken.token;
            LoginManager.Instance.Secret = session.authToken.secret;
            // The Twitter user id is stored as UserEmail.
            NetworkManager.Instance.mServerInfo.UserEmail = session.id.ToString();
            NetworkManager.Instance.CurrentConnectionState = ConnectionState.AuthConnect;

            login();
        }
        else
        {
            LoginManager.Instance.Logout();
        }
    }
}
