// Stand-in for the Facebook SDK for Unity's FB: initialising succeeds, but no account is ever signed in here, so login, Graph calls, requests and shares all answer with an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; private set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    public static class FB
    {
        private class NotSignedIn : ILoginResult, IShareResult
        {
            public string Error { get { return "No Facebook account is signed in."; } }
            public bool Cancelled { get { return false; } }
            public string RawResult { get { return null; } }
        }

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return false; } }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<ILoginResult> callback)
        {
            callback(new NotSignedIn());
        }

        public static void LogOut()
        {
        }

        public static void API(string query, HttpMethod method, Action<IResult> callback)
        {
            callback(new NotSignedIn());
        }

        public static void AppRequest(string message, string title, Action<IResult> callback)
        {
            callback(new NotSignedIn());
        }

        public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource, Action<IShareResult> callback)
        {
            callback(new NotSignedIn());
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
        }
    }
}
