/*
 * Holds the game-server address and login values for one connection. The values come from a
 * LogingInfoData or from direct arguments, and the object converts to and from an SFSObject under
 * keys "0" to "3". Only ip, port, UpdateKey and zoneIndex pass through ToSFSObject and Parse. The
 * email, auth key, player index, status and room fields stay local.
 */
using System;
using ServerContents;
using ServerDefine;
using Sfs2X.Entities.Data;
using SealServerCommon.util;
using UnityEngine;

public class ServerLoginInfo : DataObjectBase
{
    public string ip;
    public int port;
    
    public int UpdateKey;

    public AppVersionStatus status;

    string _userEmail;
    /// <summary>
    /// The email is stored in lower case. Setting null throws NullReferenceException from ToLower.
    /// </summary>
    public string UserEmail { get { return _userEmail; } set { _userEmail = value.ToLower(); } }

    public int AuthKey { get; set; }

    public int MyPlayerIndex { get; set; }

    public int zoneIndex;

    public int roomKey;
    public string roomName;
    public ServerLoginInfo() { }

    public ServerLoginInfo(ISFSObject obj) : base(obj) { }

    /// <summary>
    /// Copies the address, update key, zone and app version status from the login info wrapper.
    /// </summary>
    public void SetData(LogingInfoData wraper)
    {
        Commons.Log("@@@@@@@@@@@@@@" + wraper.status);
        ip = wraper.ip;
        port = wraper.port;
        UpdateKey = wraper.updateKey;
        zoneIndex = wraper.zoneIndex;
        status = wraper.status;
    }

    /// <summary>
    /// Sets the same four values as ToSFSObject writes, and leaves status unchanged.
    /// </summary>
    public void SetData(string ip, int port, int updateKey, int zoneIndex)
    {
        
        this.ip = ip;
        this.port = port;
        UpdateKey = updateKey;
        this.zoneIndex = zoneIndex;
    }
    
    /// <summary>
    /// The key layout must match Parse, so any change has to be made on both sides.
    /// </summary>
    public override ISFSObject ToSFSObject()
    {
        SFSObject sfsObj = SFSObject.NewInstance();
        sfsObj.PutUtfString("0", ip);
        sfsObj.PutInt("1", port);
        sfsObj.PutInt("2", UpdateKey);
        sfsObj.PutInt("3", zoneIndex);
        return sfsObj;
    }

    public override void Parse(ISFSObject obj)
    {
        // A null object parses as empty: SFSObjectUtil returns "" and 0 for what is missing.
        ip = SFSObjectUtil.GetString(obj, "0");
        port = SFSObjectUtil.GetInt(obj, "1");
        UpdateKey = SFSObjectUtil.GetInt(obj, "2");
        zoneIndex = SFSObjectUtil.GetInt(obj, "3");
    }
}
