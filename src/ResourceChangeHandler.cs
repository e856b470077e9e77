using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The server's game tables changed ("1" server word id): after the notice the game restarts from
// the intro, which downloads them again.
public class ResourceChangeHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.ResourceChange; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        BasisPopupUIManager.Instance.confirmationWindow.ShowPopup(LocalizationData.Instance.GetInWord(1), LocalizationData.Instance.GetServerKeyWord(sfsParams.GetInt("1")), UIWidget.Pivot.Center, () =>
        {
            NonCreateSingleton<GameManager>.Instance.GoIntro();
        });

        return true;
    }
}
