using UnityEngine;

// Runs one sign-in flow at a time through the LoginProcessBase subclass for the chosen provider.
public class LoginManager : NonCreateSingleton<LoginManager>
{
    public enum E_LoginType
    {
        None = 0,
        Guest = 1,
        FaceBook = 2,
        GooglePlus = 3,
        GameCenter = 4,
        Line = 5,
        InputLogin = 6,
        Twitter = 7,
    }

    public static class LOGIN_TYPE
    {
        public const E_LoginType LOGIN_GUEST = E_LoginType.Guest;
    }

    public enum E_LoginState
    {
        None,
        Login,
        Logout,
    }

    public E_LoginType LoginType = E_LoginType.None;
    public E_LoginState LoginState = E_LoginState.None;
    public bool isProcessing;

    public string AccessToken;
    public string Secret;
    public string PublicKeyURL;
    public string Signature;
    public string Salt;
    public string TimeStamp;
    public string PictureUrl;
    public string DisplayName;

    private LoginProcessBase loginProcess;

    public string UUID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }

    // Signs in again with the provider saved by the last login, or shows the login screen. Once
    // signed in (the intro calls this again after the bundle download) it does nothing.
    public void AutoLogin()
    {
        if (LoginState == E_LoginState.Login)
            return;
        LoginManager.E_LoginType? type = LoginProcessBase.GetAutoLoginType();
        if (type != null && type.Value != E_LoginType.None)
        {
            ChangeLoginType(type.Value);
            isProcessing = true;
            if (loginProcess.AutoLogin())
                return;
            isProcessing = false;
        }
        IntroUIManager.Instance.introWindow.ShowIntro(IntroWindow.IntroType.Login);
    }

    public void Login(E_LoginType type)
    {
        ChangeLoginType(type);
        isProcessing = true;
        loginProcess.Login();
    }

    public void Logout()
    {
        if (loginProcess != null)
            loginProcess.Logout();
        NonCreateSingleton<GameManager>.Instance.GoIntro();
        LoginState = E_LoginState.Logout;
    }

    public void ChangeLoginType(E_LoginType type)
    {
        if (loginProcess != null)
            loginProcess.Destroy();
        LoginType = type;
        LoginProcessBase.LoginProcessWithLoginType(ref loginProcess, type);
    }
}
