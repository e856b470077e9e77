/*
 * Logs in with an ID the player typed into the intro screen. The value must be non-empty and pass
 * Extensions.CheckInputID, or isProcessing is released and the method returns. If the ID differs
 * from the one saved under UserEmail, per-device data is cleared first. The ID is then saved and
 * sent as UserEmail, AuthConnect is set, and the base login() runs through inputLogin.
 */
using UnityEngine;
using System;





public class InputLoginProcess : LoginProcessBase
{
    public override void Init()
    {
    }

    public override void Destroy()
    {
    }

    public override void Login()
    {
        // An empty field does nothing and shows no message. Either early return frees the login
        // buttons again, which LoginManager.Login has locked.
        if (IntroUIManager.Instance.introWindow.loginSlot.existIdInput.value.Equals(string.Empty))
        {
            LoginManager.Instance.isProcessing = false;
            return;
        }

        if (!Extensions.CheckInputID(IntroUIManager.Instance.introWindow.loginSlot.existIdInput.value))
        {
            LoginManager.Instance.isProcessing = false;
            BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow("영문, 숫자로 이루어진 아이디를 입력해주세요");
            return;
        }

        // The comparison is against the ID saved by the previous login, so switching accounts on
        // one device resets data kept for the old one.
        if (!IntroUIManager.Instance.introWindow.loginSlot.existIdInput.value.Equals(PlayerPrefs.GetString("UserEmail")))
        {
            // 동일한 기기에서 다른 계정으로 변경했다면
            // 이전기기정보 초기화
            PlayerPrefs.DeleteKey("ONE_HERO_SET");
            PlayerPrefs.DeleteKey("Last_Connection_Server");
            // Globals.DeleteServerKey is called together with the PlayerPrefs deletions, so its
            // stored server data is reset for the new account as well.
            Globals.DeleteServerKey();
        }

        NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = IntroUIManager.Instance.introWindow.loginSlot.existIdInput.value;
        PlayerPrefs.SetString("UserEmail", IntroUIManager.Instance.introWindow.loginSlot.existIdInput.value);

        NonCreateSingleton<NetworkManager>.Instance.CurrentConnectionState = ConnectionState.AuthConnect;
        inputLogin();
    }

    public override void Logout()
    {
        base.Logout();
    }

    #region Method
    private void inputLogin()
    {
        login();
    }
    #endregion
}
