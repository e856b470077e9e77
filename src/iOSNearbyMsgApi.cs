using UnityEngine;
using System.Runtime.InteropServices;

public class iOSNearbyMsgApi : MonoBehaviour
{
#if UNITY_IOS
    [DllImport("__Internal")]
    public static extern void ApiInit(string api_key);

    [DllImport("__Internal")]
    public static extern void StartSubscription();

    [DllImport("__Internal")]
    public static extern void StopSubscription();

    [DllImport("__Internal")]
    public static extern void PubMessage(string message);

    [DllImport("__Internal")]
    public static extern void ApiEnable();

    [DllImport("__Internal")]
    public static extern void ApiDisable();
#else
    public static void ApiInit(string api_key)
    {
    }

    public static void StartSubscription()
    {
    }

    public static void StopSubscription()
    {
    }

    public static void PubMessage(string message)
    {
    }

    public static void ApiEnable()
    {
    }

    public static void ApiDisable()
    {
    }
#endif

}
