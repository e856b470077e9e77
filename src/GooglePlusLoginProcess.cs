/*
 * Signs in with Google Play Games through Unity's Social API. Init activates the Play Games
 * platform with an ID-token request. Login authenticates only when the local user is not yet
 * authenticated, and otherwise goes straight to OnLogin(true). On success the ID token, user id,
 * picture URL and display name are stored, AuthConnect is set and the base login() runs.
 */
using UnityEngine.SocialPlatforms;



using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlusLoginProcess : LoginProcessBase
{    
    public override void Init()
    {     
        // Requesting the ID token here is what lets GetIdToken in OnLogin return a token for the
        // server.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .RequestIdToken()
                .Build();


        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public override void Destroy()
    {
    }

    public override void Login()
    {
        NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("GooglePlusConnect");

        // An already authenticated user skips the platform dialog but still takes the full success
        // path below.
        if (!Social.localUser.authenticated)
            Social.localUser.Authenticate(OnLogin);
        else
            OnLogin(true);
    }

    public override void Logout()
    {
        base.Logout();

        PlayGamesPlatform.Instance.SignOut();
    }


    private void OnLogin(bool success)
    {
        if (success)
        {
            NonCreateSingleton<AdbrixManager>.Instance.FirstTimeExperience("GooglePlusConnectSuccess");

            NonCreateSingleton<LoginManager>.Instance.AccessToken = PlayGamesPlatform.Instance.GetIdToken();
            NonCreateSingleton<NetworkManager>.Instance.mServerInfo.UserEmail = Social.localUser.id;
            NonCreateSingleton<NetworkManager>.Instance.CurrentConnectionState = ConnectionState.AuthConnect;
            NonCreateSingleton<LoginManager>.Instance.PictureUrl = PlayGamesPlatform.Instance.GetUserImageUrl();
            NonCreateSingleton<LoginManager>.Instance.DisplayName = Social.localUser.userName;
    
            login();
        }
        else
        {
            // A failed or cancelled authentication returns the player through LoginManager.Logout.
            NonCreateSingleton<LoginManager>.Instance.Logout();
        }
    }
}
