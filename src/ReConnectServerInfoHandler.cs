/*
 * Answers a reconnect-server-info packet by sending EnterGuildRoomWithKey with the local leader id
 * and the master hero id from key "6", and handles the reply in a callback. On success, the reply
 * object enters the guild town, the loading UI is removed, and the town UI switches over to the
 * guild town window. On failure, the error is reported and the loading UI removed. Both paths
 * re-enable the cached camera.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class ReConnectServerInfoHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ReConnectServerInfo; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        string address = sfsParams.GetUtfString("1");
        int roomId = sfsParams.GetInt("2");
        int dungeonIndex = sfsParams.GetInt("3");
        int channel = sfsParams.GetInt("4");
        string masterNick = sfsParams.GetUtfString("5");
        int masterHeroId = sfsParams.GetInt("6");
        SFSObject sfsParams2 = SFSObject.NewInstance();
        sfsParams2.PutInt("1", (int)GameDataManager.Instance.userInfo.LeaderID);
        sfsParams2.PutInt("2", masterHeroId);
        // The callback runs when the reply arrives, so this method returns true before the guild
        // room is entered.
        Protocol.EnterGuildRoomWithKey.Send(sfsParams2, (isSuccess, sfsObject, code, result) =>
        {
            if (isSuccess)
            {
                Commons.Log(sfsObject.GetDump(false));
                NonCreateSingleton<MultiManager>.Instance.GuildTownEnter(sfsObject);
                LoadingUIManager.Instance.DestoryUI();
                Extensions.CheckTutorialHold();
                // The town window is hidden and the guild town window shown only after
                // GuildTownEnter has consumed the reply.
                TownUIManager.Instance.topMenuWindow.OutLobby(true);

                TownUIManager.Instance.townWindow.ShowWindow(false);
                BaseUIManager<GuildTownUIManager>.Instance.guildTownWindow.ShowWindow();
                // The camera is re-enabled in both branches, so a failed entry does not leave it
                // off.
                CameraManager.Instance.cachedCam.enabled = true;
            }
            else
            {
                LocalizationData.Instance.GetSeverErrorToString(code, result);
                LoadingUIManager.Instance.DestoryUI();
                CameraManager.Instance.cachedCam.enabled = true;
            }
        });

        return true;
    }
}
