/*
 * Handles a party-room invitation. On success, and when not in game, the invite is rejected
 * automatically while the sleep window shows; otherwise a select popup asks the player. Accepting
 * sends PartyRoomJoin with the dungeon, channel, room, the local leader id and the inviter uid,
 * after the same payload is registered with ServerChangeHandler. Declining sends
 * PartyRoomInviteReject with the inviter uid. Non-success codes go to GetSeverErrorToString.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PartyRoomInviteHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PartyRoomInvite; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        var errorCode = ReturnCode.getCode(sfsParams.GetByte("0"));

        if (errorCode == ReturnCode.SUCCESS)
        {
            // An invite that arrives during a game is dropped without any reply to the inviter.
            if (Globals.isInGame)
            {
                return true;
            }

            int uid = sfsParams.GetInt("1");
            string name = sfsParams.GetUtfString("2");

            int dungeonIndex = sfsParams.GetInt("3");
            int channel = sfsParams.GetInt("4");
            int roomIndex = sfsParams.GetInt("5");
            int level = sfsParams.GetInt("6");

            // While the sleep window is showing, the invite is declined at once with the inviter
            // uid and no popup appears.
            if (BaseUIManager<PopupUIManager>.Instance.sleepWindow.sleepObj.activeSelf)
            {
                SFSObject sfsObject = SFSObject.NewInstance();
                sfsObject.PutInt("1", uid);
                Protocol.PartyRoomInviteReject.Send(sfsObject);
                return true;
            }

            var popupword = LocalizationData.Instance.GetPopupWord(84935);
            // Popup 84935 supplies the title, and its info text gets the inviter's name as {0}.
            BasisPopupUIManager.Instance.selectWindow.ShowPopup(popupword.title, string.Format(popupword.info, name), UIWidget.Pivot.Center, delegate(bool isYes)
            {
                if (isYes)
                {
                    // The leader id is recorded as the selected hero before joining, and the same
                    // id is sent under key "4".
                    NonCreateSingleton<MultiManager>.Instance.selectedHeroNetId = (int)GameDataManager.Instance.userInfo.LeaderID;

                    SFSObject sfsObject = SFSObject.NewInstance();

                    sfsObject.PutInt("1", dungeonIndex);
                    sfsObject.PutInt("2", channel);
                    sfsObject.PutInt("3", roomIndex);
                    sfsObject.PutInt("4", (int)GameDataManager.Instance.userInfo.LeaderID);
                    sfsObject.PutInt("5", uid);
                    // The join payload is registered with ServerChangeHandler before it is sent,
                    // using the same SFSObject instance.
                    ServerChangeHandler.SetServerChangeFunc(Protocol.PartyRoomJoin.Send, sfsObject, true);

                    Protocol.PartyRoomJoin.Send(sfsObject);
                }
                else
                {
                    SFSObject sfsObject = SFSObject.NewInstance();

                    sfsObject.PutInt("1", uid);
                    Protocol.PartyRoomInviteReject.Send(sfsObject);
                }
            }, 0, false);
        }
        else
        {
            // The error code is looked up together with this handler's Code.
            LocalizationData.Instance.GetSeverErrorToString(Code, errorCode);
        }

        return true;
    }
}
