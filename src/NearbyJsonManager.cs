using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NearbyUserData
{
    public int userId;
    public int leaderId;
    public int level;
    public string name;
    public List<int> idList;
    public int serverId;
}

public class NearbyJsonManager : MonoBehaviour
{
    static NearbyJsonManager _instance;
    public static NearbyJsonManager Instance { get { if (_instance != null) return _instance; return _instance = new NearbyJsonManager(); } }
    public NearbyUserData InitNearbyJsonData(int _userId, int _leaderId, int _level, string _name)
    {
        var data = new NearbyUserData();
        data.userId = _userId;
        data.leaderId = _leaderId;
        data.level = _level;
        data.name = _name;
        // Copied element by element, so later changes to BluetoothSendList leave this data
        // unchanged.
        data.idList = new List<int>();

        List<int> friendList = FriendShipDataHelper.Instance.BluetoothSendList;

        for (int i = 0; i < friendList.Count; i++)
        {
            data.idList.Add(friendList[i]);
        }
        data.serverId = Globals.ConnectServer;
        return data;
    }

    public string NearbyToJson(NearbyUserData data)
    {
        // Pretty-printed; JsonUtility writes the public fields of this serializable class, here
        // all six.
        return JsonUtility.ToJson(data, true);
    }

    public NearbyUserData JsonToNearby(string data)
    {
        // Fields absent from the JSON keep their defaults, e.g. serverId 0.
        return JsonUtility.FromJson<NearbyUserData>(data);
    }
}
