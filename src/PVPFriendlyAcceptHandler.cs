using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The friendly battle was accepted; the waiting popup closes and the match follows.
public class PVPFriendlyAcceptHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.PVPFriendlyAccept; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            return true;

        BasisPopupUIManager.Instance.checkWindow.Hide();
        ServerChangeHandler.CompleteServerChange();

        return true;
    }
}
