using Sfs2X.Core;
using Sfs2X.Entities.Data;

// Progress of an open-world quest ("1" as DungeonQuestDataHelper.RenewDungeonQuest reads it).
public class DungeonRoomQuestProgressHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomQuestProgress; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        // The quest data is renewed first, so the window and the quest NPCs below redraw from the
        // new progress.
        DungeonQuestDataHelper.Instance.RenewDungeonQuest(sfsParams.GetSFSObject("1"));
        BattleUIManager.Instance.dungeonQuestWindow.Renew();
        NonCreateSingleton<SceneManager>.Instance.RenewQuestNPC();

        return true;
    }
}
