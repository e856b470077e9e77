using UnityEngine;
using System;


public class NearbyMsgManager : MonoBehaviour
{
    static NearbyMsgManager _instance;
    public static NearbyMsgManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<NearbyMsgManager>();
                if (_instance == null)
                {
                    var child = new GameObject("NearbyMsgManager");
                    _instance = child.AddComponent<NearbyMsgManager>();
                }
            }
            return _instance;

        }
    }

    public enum NearbyState
    {
        NearbyPermissionDenied,
        NearbySuccess,
        NearbyFail
    }
    public Action<string> ReceiveApiStateEvent;
    public Action<string> ReceiveFindMessagesEvent;
    public Action<string> ReceiveLostMessagesEvent;

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            AOSNearbyMsgApi.ApiDisable();
        }
        else
        {
            AOSNearbyMsgApi.ApiEnable();
        }
    }

    public void MessageApiInit(string api_key)
    {
#if UNITY_ANDROID
        AOSNearbyMsgApi.ApiInit();
#else
        iOSNearbyMsgApi.ApiInit(api_key);
#endif
    }

    public void StartSubscription()
    {
#if UNITY_ANDROID
        AOSNearbyMsgApi.StartSubscription();
#else
        iOSNearbyMsgApi.StartSubscription();
#endif
    }

    public void PubMessage(string message)
    {
#if UNITY_ANDROID
        AOSNearbyMsgApi.PubMessage(message);
#else
        iOSNearbyMsgApi.PubMessage(message);
#endif
    }

    public void StopNearby()
    {
#if UNITY_ANDROID
        AOSNearbyMsgApi.ApiDisable();
#endif
    }

    public void ReceiveApiConnectionResult(string state)
    {
        if (ReceiveApiStateEvent != null)
        {
            ReceiveApiStateEvent(state);
        }
    }

    public void ReceiveFindMessages(string message)
    {
        
        if (ReceiveFindMessagesEvent != null)
        {
            ReceiveFindMessagesEvent(message);
        }
    }

    public void ReceiveLostMessages(string message)
    {
        if (ReceiveLostMessagesEvent != null)
        {
            ReceiveLostMessagesEvent(message);
        }
    }
}
