using UnityEngine;

public class AOSNearbyMsgApi
{
    static AndroidJavaClass _class = new AndroidJavaClass("com.quaronia.nearby.messageplugin.NearbyMessagePlugin");
    /// <summary>
    /// Runs once before any member is first used, so the plugin's start always precedes reading
    /// instance.
    /// </summary>
    static AOSNearbyMsgApi()
    {
        _class.CallStatic("start");
    }
    static AndroidJavaObject instance
    {
        // Read anew on every call rather than cached.
        get
        {
            return _class.GetStatic<AndroidJavaObject>("instance");
        }
    }

    public static void ApiInit()
    {
        instance.Call("ApiInit");
    }
    public static void StartSubscription()
    {
        instance.Call("Subscribe");
    }
    public static void PubMessage(string message)
    {
        instance.Call("PublishMessage", message);
    }
    public static void ApiEnable()
    {
        instance.Call("ApiEnable");
    }
    public static void ApiDisable()
    {
        instance.Call("ApiDisable");
    }
}
