/*
 * Signs the player in with Facebook by reacting to events from FacebookManager. Init subscribes
 * three handlers and starts SDK initialisation. A Login call made before initialisation finishes
 * is remembered and replayed by onInit. A successful login result leads to GetMyInfo, and onMyInfo
 * stores the access token and the Facebook user Id, sets AuthConnect and calls the base login().
 * Failures hide the spinner and show a popup, then either log out or delete the login data.
 * Destroy removes the handlers.
 */
using UnityEngine;

using Facebook.Unity;

public class FacebookLoginProcess : LoginProcessBase
{
    bool isInit = false;
    bool isLoginWait = false;

    public override void Init()
    {
        NonCreateSingleton<FacebookManager>.Instance.OnInit += onInit;
        NonCreateSingleton<FacebookManager>.Instance.OnLogin += onLogin;
        NonCreateSingleton<FacebookManager>.Instance.OnMyInfo += onMyInfo;

        NonCreateSingleton<FacebookManager>.Instance.Init();
    }

    public override void Destroy()
    {
        NonCreateSingleton<FacebookManager>.Instance.OnInit -= onInit;
        NonCreateSingleton<FacebookManager>.Instance.OnLogin -= onLogin;
        NonCreateSingleton<FacebookManager>.Instance.OnMyInfo -= onMyInfo;
    }

    public override void Login()
    {
        if (isInit)
        {
            NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("FacebookConnect");
            NonCreateSingleton<FacebookManager>.Instance.CallFBLogin();
        }
        else
        {
            // The request is deferred until onInit runs. Only one pending request is kept, so
            // repeated calls before init still lead to a single replay.
            isLoginWait = true;
        }
    }

    public override void Logout()
    {
        base.Logout();

        NonCreateSingleton<FacebookManager>.Instance.CallFBLogout();
    }


    #region Event Handler
    void onInit()
    {
        isInit = true;

        if(isLoginWait)
        {
            isLoginWait = false;
            // When the SDK already holds a session, the login dialog is skipped and the profile is
            // fetched directly.
            if (!NonCreateSingleton<FacebookManager>.Instance.IsLoggedIn)
                Login();
            else
                NonCreateSingleton<FacebookManager>.Instance.GetMyInfo();
        }
    }

    void onLogin(ILoginResult fbResult)
    {
        string fbError = null;
        // The result is checked when it exists or when no session is active. A null result while
        // already logged in leaves fbError null, so it takes the success path.
        if (fbResult != null || !NonCreateSingleton<FacebookManager>.Instance.IsLoggedIn)
            fbError = FacebookManager.CheckResultSuccess(fbResult);
    
        if (fbError == null)
        {
            NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("FacebookConnectSuccess");
            NonCreateSingleton<FacebookManager>.Instance.GetMyInfo();
        }
        else
        {
            // 로딩바 제거와 로그인화면으로 starting
            BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup("FBAuthError", fbError, UIWidget.Pivot.Center, null);
            NonCreateSingleton<LoginManager>.Instance.Logout();
        }
    }

    void onMyInfo(FacebookManager.FaceBookMyInfoResult fbResult)
    {
        if(string.IsNullOrEmpty(fbResult.Error))
        {
            // The token is read from the SDK's current access token, not from the profile result.
            NonCreateSingleton<LoginManager>.Instance.AccessToken = AccessToken.CurrentAccessToken.TokenString;

            NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = NonCreateSingleton<FacebookManager>.Instance.FBMyInfo.Id;
            NonCreateSingleton<NetworkManager>.Instance.CurrentConnectionState = ConnectionState.AuthConnect;

            string user_id = AccessToken.CurrentAccessToken.UserId;


            login();
        }
        else
        {
            BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup("FBDataError", fbResult.Error, UIWidget.Pivot.Center, null);
            // A failed profile fetch deletes the stored login data instead of calling
            // LoginManager.Logout as a failed login does.
            deleteLoginData();
        }
    }
    #endregion
}
