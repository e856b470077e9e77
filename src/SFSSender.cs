/*
 * Sends extension requests over the shared SmartFox connection, addressed to the last joined room
 * or, with a null room, the zone.
 */
using UnityEngine;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class SFSSender
{
    public static SmartFox Sfs2x = null;

    public SFSSender() {

        
    }

    public static void Send(string cmd, SFSObject data, bool isLastJoinedRoom, bool isShowLoading, bool isResponse = true , bool isUDP = false) {        
        // Ping time is updated before the null check, so it changes even when no client exists and
        // nothing is sent.
        NonCreateSingleton<NetworkManager>.Instance.SetPingTime();


        if (Sfs2x == null) {
            return;
        }

        if (isLastJoinedRoom) {            
            Sfs2x.Send(new ExtensionRequest(cmd, data, Sfs2x.LastJoinedRoom,isUDP));            
        } else {            
            Sfs2x.Send(new ExtensionRequest(cmd, data, null , isUDP));
        }
    }
}
