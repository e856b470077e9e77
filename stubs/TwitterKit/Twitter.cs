// Stand-in for TwitterKit for Unity: there is no session and no account is ever signed in here, so a login answers with an error and a compose posts nothing.
using System;

namespace TwitterKit.Unity
{
    public class TwitterAuthToken
    {
        public string token;
        public string secret;
    }

    public class TwitterSession
    {
        public long id;
        public TwitterAuthToken authToken;
    }

    public class ApiError
    {
        public string message;
    }

    public static class Twitter
    {
        public static TwitterSession Session { get { return null; } }

        public static void Init()
        {
        }

        public static void LogIn(Action<TwitterSession> successCallback, Action<ApiError> failureCallback)
        {
            failureCallback(new ApiError { message = "No Twitter account is signed in." });
        }

        public static void LogOut()
        {
        }

        public static void Compose(TwitterSession session, string imageUri, string text, string[] hashtags)
        {
        }
    }
}
