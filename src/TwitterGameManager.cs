/*
 * Wraps the TwitterKit Unity plugin for login. Login sets up the plugin on first use, then reuses
 * a session that already has an auth token or else starts the plugin's login. Both paths end in
 * LoginCompleteWithEmail or LoginError, which set the logged-in flag and call OnLogin with the
 * session or with null. mid is set from the session id after a success.
 */
using UnityEngine;
using System;

using TwitterKit.Unity;


public class TwitterGameManager : Singleton<TwitterGameManager>
{
    /** Initialized flag. */
    private bool m_initialized;

    private bool isLogined;
    public string mid;
    public string email;

    /// <summary>
    /// Must be assigned before a login succeeds, because LoginCompleteWithEmail calls it without a
    /// null check, unlike LoginError.
    /// </summary>
    public Action<TwitterKit.Unity.TwitterSession> OnLogin;

    public void Init()
    {
        TwitterKit.Unity.Twitter.Init();
        m_initialized = true;
    }

    public bool IsLogin()
    {
        return isLogined;
    }

    public void Login()
    {
        if (m_initialized == false)
            Init();

        // An existing session with a token is treated as already logged in, and no plugin login
        // runs.
        if (TwitterKit.Unity.Twitter.Session != null && TwitterKit.Unity.Twitter.Session.authToken != null)
        {
            LoginCompleteWithEmail(TwitterKit.Unity.Twitter.Session);
        }
        else
            TwitterKit.Unity.Twitter.LogIn(LoginCompleteWithEmail, LoginError);
    }

    public void Logout()
    {
        isLogined = false;
        TwitterKit.Unity.Twitter.LogOut();
    }

    public void LoginCompleteWithEmail(TwitterKit.Unity.TwitterSession session)
    {
        isLogined = true;
        // OnLogin runs before mid is set, so a handler reading mid still sees the previous value.
        OnLogin(session);
        mid = session.id.ToString();
    }

    public void RequestEmailComplete(string email)
    {
        this.email = email;
    }

    /// <summary>
    /// Opens the plugin's compose view with an empty message, but only after a successful login.
    /// </summary>
    public void LoginCompleteWithCompose(TwitterKit.Unity.TwitterSession session)
    {
        if (isLogined == false)
            return;

        string message = string.Empty;
        TwitterKit.Unity.Twitter.Compose(session, message, "Example Games", new string[] { "#TwitterKitUnity" });
    }

    public void LoginError(TwitterKit.Unity.ApiError error)
    {
        BasisPopupUIManager.Instance.simpleMessageWindow.ShowWindow(error.message);
        if (OnLogin != null)
            OnLogin(null);
        isLogined = false;
        return;
    }
}
