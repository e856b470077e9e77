using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The siege is over: "1" true when won, "2" the update block of its rewards.
public class SiegeEndHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.SiegeEnd; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        GameManager game = NonCreateSingleton<GameManager>.Instance;
        // The result data is stored before StageClear runs, so it is already in place when
        // StageClear runs.
        if (sfsParams.ContainsKey("2"))
        {
            GameUpdateData data = new GameUpdateData(sfsParams.GetSFSObject("2"));
            data.Renew(false);
            game.SetGameResultData(data);
        }
        NonCreateSingleton<SceneManager>.Instance.StageClear(sfsParams.GetBool("1"));

        return true;
    }
}
