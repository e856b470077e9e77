/*
 * On a successful mail read, builds GameUpdateData from the object at key "1" and renews it, which
 * applies the gift update; any other return code leaves state unchanged.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class ReadMailAndGetGiftHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ReadMailAndGetGift; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        var errorCode = ReturnCode.getCode(sfsParams.GetByte("0"));

        if (errorCode == ReturnCode.SUCCESS)
        {
            //보상 화면처리
            GameUpdateData gameUpdateData = new GameUpdateData(sfsParams.GetSFSObject("1"), false);
            // Both the GameUpdateData constructor and Renew are given false here.
            gameUpdateData.Renew(false);
        }
        else
        {
        }

        return true;
    }
}
