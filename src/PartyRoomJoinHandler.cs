/*
 * Processes party-room join results, which arrive in one of two shapes. When key "2" holds the
 * member array, the local user has joined: all UI is torn down, the party flag is set, room info
 * is read from key "1", each member is added to MultiManager, and the room window opens with the
 * list. When key "3" holds a single member instead, another user has entered and is added to both
 * the room window and MultiManager.
 */
using System.Collections.Generic;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Script.Data.Enum;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PartyRoomJoinHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PartyRoomJoin; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        // This runs before the branch, so a pending server change is completed for both shapes and
        // also when neither key is present.
        ServerChangeHandler.CompleteServerChange();

        if (sfsParams.ContainsKey("2"))
        {
            // The existing UI is destroyed before the party state is set and before ShowWindow
            // opens the room window below.
            Extensions.DestryAllUI();
            NonCreateSingleton<MultiManager>.Instance.SetActiveInParty(true);

            ISFSObject info = sfsParams.GetSFSObject("1");

            PartyRoomInfo roomInfo = new PartyRoomInfo(info.GetInt("1"), info.GetInt("2"), info.GetInt("3"), info.GetUtfString("4"), info.GetInt("5"), info.GetInt("6"), info.GetBool("7"), info.GetByte("8"));

            List<PartyUserInfo> partyList = new List<PartyUserInfo>();

            ISFSArray members = sfsParams.GetSFSArray("2");

            // Each member goes both into the local list used by the window and into MultiManager;
            // an empty array opens the room with no members.
            for (int i = 0; i < members.Count; i++)
            {
                var rawInfo = members.GetSFSObject(i);

                PartyUserInfo partyUserInfo = new PartyUserInfo(rawInfo.GetInt("1"), rawInfo.GetUtfString("2"), rawInfo.GetInt("3"), rawInfo.GetInt("4"), rawInfo.GetByte("5"), rawInfo.GetShort("6"), rawInfo.GetByte("7"), rawInfo.GetByte("8"), rawInfo.GetInt("9"), rawInfo.GetBool("10"), rawInfo.GetBool("11"), rawInfo.GetByte("12"));
                partyList.Add(partyUserInfo);
                NonCreateSingleton<MultiManager>.Instance.AddPartyMember(partyUserInfo);
            }

            BaseUIManager<PartyUIManager>.Instance.RoomWindow.ShowWindow(roomInfo, partyList);
        }
        else if (sfsParams.ContainsKey("3"))
        {
            // If key "2" is also present, this branch is not reached, because the full-room shape
            // is checked first.
            ISFSObject rawInfo = sfsParams.GetSFSObject("3");

            PartyUserInfo partyUserInfo = new PartyUserInfo(rawInfo.GetInt("1"), rawInfo.GetUtfString("2"), rawInfo.GetInt("3"), rawInfo.GetInt("4"), rawInfo.GetByte("5"), rawInfo.GetShort("6"), rawInfo.GetByte("7"), rawInfo.GetByte("8"), rawInfo.GetInt("9"), rawInfo.GetBool("10"), rawInfo.GetBool("11"), rawInfo.GetByte("12"));
            BaseUIManager<PartyUIManager>.Instance.RoomWindow.EnterNewUser(partyUserInfo);

            NonCreateSingleton<MultiManager>.Instance.AddPartyMember(partyUserInfo);
        }

        return true;
    }
}
