/*
 * Handles server notices that arrive as NOTICE_MESSAGE; this handler makes no EndServerCheck call.
 * On success, the byte at key "1" selects the notice: 0 shows the text from key "2", while 1 and 2
 * trigger GameManager's secret-shop and world-boss notices, and other values do nothing. A
 * DUPLICATION_LOGIN code flags the duplicate, disconnects the login and game connectors, freezes
 * time, and shows a confirmation that undoes the flag and the freeze and logs out.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;
using Script.Data.Enum;

public class PublicMessageHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.NOTICE_MESSAGE; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // The whole payload is dumped to the log before the return code is checked.
        Commons.Log($"노티스 : {sfsParams.GetDump()}");

        var errorCode = ReturnCode.getCode(sfsParams.GetByte("0"));

        if (errorCode == ReturnCode.SUCCESS)
        {
            var notiType = sfsParams.GetByte("1");
            if (notiType == 0)
            {
                // Key "1" holds the type and key "2" the text.
                BasisPopupUIManager.Instance.noticeMessageWindow.ShowWindow(sfsParams.GetUtfString("2"));
            }
            else if (notiType == 1)
            {
                NonCreateSingleton<GameManager>.Instance.SecretShopOpenNotice();
            }
            else if (notiType == 2)
            {
                NonCreateSingleton<GameManager>.Instance.WorldBossOpenNotice();
            }
        }
        else if (errorCode == ReturnCode.DUPLICATION_LOGIN)
        {
            NonCreateSingleton<NetworkManager>.Instance.isDuplication = true;

            NonCreateSingleton<NetworkManager>.Instance.LoginServerConnector.Disconnect();
            NonCreateSingleton<NetworkManager>.Instance.GameServerConnector.Disconnect();

            // With a time scale of 0, scaled time stops until the confirmation callback sets it
            // back to 1.
            Time.timeScale = 0f;

            BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetInWord(1), LocalizationData.Instance.GetInWord(51), UIWidget.Pivot.Center, () =>
            {
                // The duplicate flag is cleared and time restored before Logout runs.
                NonCreateSingleton<NetworkManager>.Instance.isDuplication = false;

                Time.timeScale = 1f;
                NonCreateSingleton<LoginManager>.Instance.Logout();
            });
        }

        return true;
    }
}
