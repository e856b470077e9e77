/*
 * Base for the per-provider login flows. The factory picks the subclass for a login type, sets its
 * type and calls Init. Subclasses run Login and call the shared login() on success. The auto-login
 * flag and type persist in PlayerPrefs until deleteLoginData removes them.
 */
using UnityEngine;
using Facebook.Unity;

public abstract class LoginProcessBase
{
    LoginManager.E_LoginType myLoginType;
    public static void LoginProcessWithLoginType(ref LoginProcessBase loginProcess, LoginManager.E_LoginType loginType)
    {
        switch(loginType)
        {
        case LoginManager.E_LoginType.InputLogin:
            {
                loginProcess = new InputLoginProcess();
            }break;
        case LoginManager.E_LoginType.FaceBook:
            {
                loginProcess = new FacebookLoginProcess();
            }break;
        case LoginManager.E_LoginType.Line:
            {
                loginProcess = new LineLoginProcess();
            }break;
        case LoginManager.E_LoginType.Guest:
            {
                loginProcess = new GuestLoginProcess();
            }break;
        case LoginManager.E_LoginType.GameCenter:
            {
                loginProcess = new GameCenterLoginProcess();
            }break;
        case LoginManager.E_LoginType.GooglePlus:
            {
                loginProcess = new GooglePlusLoginProcess();
            }break;
        case LoginManager.E_LoginType.Twitter:
        {
            loginProcess = new TwitterLoginProcess();
        }break;
        // An unlisted type leaves the passed-in reference as it was, and the two lines below then
        // act on whatever it already held.
        default:
            break;
        }

        loginProcess.myLoginType = loginType;
        loginProcess.Init();
    }

    public static LoginManager.E_LoginType? GetAutoLoginType()
    {
        // -99 marks that no login type has been saved.
        var loginStateRaw = PlayerPrefs.GetInt("AUTO_LOGIN_TYPE",-99);

        if(loginStateRaw != -99)
        {
            return Constant.ToEnum<LoginManager.E_LoginType>(loginStateRaw);
        }
        return null;
    }    

    public abstract void Init();
    public abstract void Destroy();
    public abstract void Login();

    public virtual void Logout()
    {
        LoginManager.Instance.isProcessing = false;
        deleteLoginData();
    }

    public virtual bool AutoLogin()
    {
        // Returns true only after Login has been started because AUTO_LOGIN is 1; otherwise it
        // does nothing and returns false.
        var isAutoLogin = PlayerPrefs.GetInt("AUTO_LOGIN", 0);

        if(isAutoLogin == 1)
        {
            Login();
        }
        else
        {
            return false;
        }
        return true;
    }

    protected virtual void login()
    {

        // Reads the type saved by the previous login before it is overwritten below: if nothing
        // was saved, or any type other than InputLogin was, AUTO_LOGIN is set to 1.
        var isAutoLogin = LoginProcessBase.GetAutoLoginType();

        if( (isAutoLogin == null || isAutoLogin.Value!= LoginManager.E_LoginType.InputLogin))
        {
            PlayerPrefs.SetInt("AUTO_LOGIN", 1);
        }

        PlayerPrefs.SetInt("AUTO_LOGIN_TYPE", (int)this.myLoginType);

        LoginManager.Instance.LoginState = LoginManager.E_LoginState.Login;
    }

    public void deleteLoginData()
    {
        LoginManager.Instance.isProcessing = false;
        PlayerPrefs.DeleteKey("ONE_HERO_SET");
        PlayerPrefs.DeleteKey("Last_Connection_Server");
        // UserEmail is blanked rather than deleted, unlike the other keys.
        PlayerPrefs.SetString("UserEmail", string.Empty);
        PlayerPrefs.DeleteKey("AUTO_LOGIN");
        PlayerPrefs.DeleteKey("AUTO_LOGIN_TYPE");
        Globals.DeleteServerKey();
    }
}
