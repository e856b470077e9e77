/*
 * Signs in through Game Center via the OnLogin event of GameCenterDataManager. Init resets the
 * guard flag and subscribes, and the handler unsubscribes itself on its first call, so each login
 * result needs a fresh Init to be received. On success the signature fields are copied into
 * LoginManager with an empty access token, the Game Center user ID becomes UserEmail, AuthConnect
 * is set and the base login() runs. On failure the player is logged out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameCenterLoginProcess : LoginProcessBase
{
    private bool isLogedin = false;

    public override void Init()
    {
        isLogedin = false;

        NonCreateSingleton<GameCenterDataManager>.Instance.OnLogin += onLogin;
    }

    public override void Destroy()
    {
        NonCreateSingleton<GameCenterDataManager>.Instance.OnLogin -= onLogin;
    }

    public override void Login()
    {
        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("GameCenterConnect");
        NonCreateSingleton<GameCenterDataManager>.Instance.Login();
    }

    public override void Logout()
    {
        isLogedin = false;

        base.Logout();
    }


    #region Event Handler
    void onLogin(bool isLogin, Dictionary<string, string> signature)
    {
        // Removing the handler at once means only the first callback after Init is handled.
        NonCreateSingleton<GameCenterDataManager>.Instance.OnLogin -= onLogin;

        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();

        // After a success the flag stays true until Logout or Init, so a second success callback
        // is ignored here.
        if (isLogedin)
            return;

        isLogedin = isLogin;

        if (isLogin)
        {
            gameCenterLogin(signature);
        }
        else
        {
            NonCreateSingleton<LoginManager>.Instance.Logout();
        }
    }

    void gameCenterLogin(Dictionary<string, string> signature)
    {
        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("GameCenterConnectSuccess");

        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();

        NonCreateSingleton<LoginManager>.Instance.AccessToken = string.Empty;
        // The signature dictionary must contain publicKeyUrl, signature, salt and timestamp,
        // because a missing key makes the indexer throw KeyNotFoundException.
        NonCreateSingleton<LoginManager>.Instance.PublicKeyURL = signature["publicKeyUrl"];
        NonCreateSingleton<LoginManager>.Instance.Signature = signature["signature"];
        NonCreateSingleton<LoginManager>.Instance.Salt = signature["salt"];
        NonCreateSingleton<LoginManager>.Instance.TimeStamp = signature["timestamp"];
        NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = NonCreateSingleton<GameCenterDataManager>.Instance.UserID;
        NonCreateSingleton<NetworkManager>.Instance.CurrentConnectionState = ConnectionState.AuthConnect;
        login();
    }

    #endregion EventHandler
}
