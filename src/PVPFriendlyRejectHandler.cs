/*
 * Tells the player that their friendly PvP challenge was turned down. The waiting spinner is
 * hidden and a check popup shows popup word 84944; no key of the payload is read.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Types = Sfs2X.Entities.Data.SFSDataType;

public class PVPFriendlyRejectHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PVPFriendlyReject; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        string cmd = (string)evt.Params["cmd"];
        SFSObject sfsParams = (SFSObject)evt.Params["params"];

        BasisPopupUIManager.Instance.spinerWindow.HideSpiner();
        var popupword = LocalizationData.Instance.GetPopupWord(84944);
        BasisPopupUIManager.Instance.checkWindow.ShowPopup(popupword.info, true);

        return true;
    }
}
