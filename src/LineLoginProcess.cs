/*
 * Signs in through LineGameManager. The cheating-detection handler stays subscribed between Init
 * and Destroy, while OnLogin is subscribed for each attempt and removed by its handler. A non-null
 * LineUserAuth leads to lineLogin, which stores the access token and, when a profile exists, the
 * user ID, picture and name, then calls the base login(). A null result logs out. Root or Cheat
 * detection deletes the login data, shows a localised popup whose confirm button quits the
 * application, and sets the login state to Logout.
 */
using UnityEngine;

public class LineLoginProcess : LoginProcessBase
{
    public override void Init()
    {
        Singleton<LineGameManager>.Instance.OnCheatingDetect += onCheatingDetect;
    }

    public override void Destroy()
    {
        Singleton<LineGameManager>.Instance.OnCheatingDetect -= onCheatingDetect;
    }

    public override void Login()
    {
        // The handler is attached just before the request and detaches itself in onLineLogin once
        // a result arrives.
        Singleton<LineGameManager>.Instance.OnLogin += onLineLogin;
        Singleton<LineGameManager>.Instance.Login();
    }

    public override void Logout()
    {
        base.Logout();

        Singleton<LineGameManager>.Instance.Logout();
    }


    #region event
    /// <summary>
    /// Clear needs no action, and the two other states differ only in the popup text they look up.
    /// </summary>
    private void onCheatingDetect(E_CheatingState state)
    {
        switch (state)
        {
            case E_CheatingState.Clear:
                break;
            case E_CheatingState.Root:
                deleteLoginData();
                PopupData data2 = LocalizationData.Instance.GetPopupWord(84937);
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(data2.title, data2.info, UIWidget.Pivot.Center, delegate ()
                {
                    Application.Quit();
                });
                // The state becomes Logout as soon as the popup is shown, while the application
                // quits only when the player confirms it.
                NonCreateSingleton<LoginManager>.Instance.LoginState = LoginManager.E_LoginState.Logout;
                break;
            case E_CheatingState.Cheat:
                deleteLoginData();
                PopupData data = LocalizationData.Instance.GetPopupWord(84938);
                BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(data.title, data.info, UIWidget.Pivot.Center, delegate ()
                {
                    Application.Quit();
                });
                NonCreateSingleton<LoginManager>.Instance.LoginState = LoginManager.E_LoginState.Logout;
                break;
        }
    }

    private void onLineLogin(LineUserAuth userAuth)
    {
        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();

        Singleton<LineGameManager>.Instance.OnLogin -= onLineLogin;

        if (userAuth != null)
        {
            NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("LINEConnectSuccess");

            lineLogin(userAuth);
        }
        else
        {
            NonCreateSingleton<LoginManager>.Instance.Logout();
        }
    }

    void lineLogin(LineUserAuth userAuth)
    {
        NonCreateSingleton<LoginManager>.Instance.AccessToken = userAuth.AccessToken;

        // Without a profile, UserEmail and the connection state are left unchanged, but login()
        // still runs with the access token.
        if (userAuth.m_LineUserProfile != null)
        {
            NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = userAuth.m_LineUserProfile.UserID;
            NonCreateSingleton<NetworkManager>.Instance.CurrentConnectionState = ConnectionState.AuthConnect;

            NonCreateSingleton<LoginManager>.Instance.PictureUrl = userAuth.m_LineUserProfile.ProfileImageURL;
            NonCreateSingleton<LoginManager>.Instance.DisplayName = userAuth.m_LineUserProfile.DisplayName;
        }

        login();
    }
    #endregion event
}
