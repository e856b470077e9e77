/*
 * Handles a member leaving a party room. Optional key "2" names a new master uid, and optional key
 * "3" carries stat-change entries, each renewed through ChangeAddedStatData. If the leaver is the
 * local user, the party list is cleared and an open room window is closed. Otherwise the member is
 * removed from the room window, if PartyUIManager exists, and from MultiManager.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PartyRoomOutHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PartyRoomOut; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        int uid = sfsParams.GetInt("1");
        // The value -1 is passed to ExitUser when the packet names no new master.
        int newMasterUid = -1;
        if (sfsParams.ContainsKey("2"))
        {
            newMasterUid = sfsParams.GetInt("2");
        }

        #region 방을 나갈때 버프 적용
        // The stat changes are applied before any membership change, whether the leaver is the
        // local user or someone else.
        if (sfsParams.ContainsKey("3"))
        {
            var buff = sfsParams.GetSFSArray("3");
            for (int i = 0; i < buff.Count; i++)
            {
                ChangeAddedStatData dat = new ChangeAddedStatData(buff.GetSFSObject(i));
                dat.Renew();
            }
        }
        #endregion

        if (uid == GameDataManager.Instance.userInfo.ID)
        {
            NonCreateSingleton<MultiManager>.Instance.ClearPartyMember();

            if (BaseUIManager<PartyUIManager>.Instance.RoomWindow.gameObject.activeSelf)
            {
                BaseUIManager<PartyUIManager>.Instance.RoomWindow.CloseButtonClick();
            }
        }
        else
        {
            // Unlike the local-user branch, this one checks IsInstance before touching the room
            // window, but it removes the member from MultiManager either way.
            if (BaseUIManager<PartyUIManager>.IsInstance)
            {
                BaseUIManager<PartyUIManager>.Instance.RoomWindow.ExitUser(uid, newMasterUid);
            }

            NonCreateSingleton<MultiManager>.Instance.RemovePartyMember(uid);
        }

        return true;
    }
}
