using SealServerCommon.DataWraper.BattleInfo;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

// A random opponent was found. The reply is laid out like StartPVPBattle's: "c" random index,
// "2" the opponent, "3" the update block, "4" the opponent's team buffs. The battle then starts
// through the waiting ServerCallbackEvent.
public class StartRandomPVPBattleHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.StartRandomPVPBattle; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (IsFailed(sfsParams))
            return true;

        // randomIndex keeps its old value when "c" is absent.
        if (sfsParams.ContainsKey("c"))
            NonCreateSingleton<GameManager>.Instance.randomIndex = sfsParams.GetInt("c");

        EnemyBattle enemy = GameDataManager.Instance.enemyUser;
        // Both buff slots are reset first, so a reply with fewer buffs leaves no stale buff; the
        // reset covers only two slots.
        for (int i = 0; i < 2; i++)
        {
            enemy.teamBuff[i] = 0;
            enemy.teamBuffLevel[i] = 1;
        }
        if (sfsParams.ContainsKey("4"))
        {
            ISFSArray buffs = sfsParams.GetSFSArray("4");
            for (int i = 0; i < buffs.Count; i++)
            {
                enemy.teamBuff[i] = buffs.GetSFSObject(i).GetInt("1");
                enemy.teamBuffLevel[i] = buffs.GetSFSObject(i).GetByte("2");
            }
        }

        // "2" is read without a ContainsKey check, unlike "3" and "4".
        PVPUserDataObject data = new PVPUserDataObject();
        data.Parse(sfsParams.GetSFSObject("2"));
        enemy.SetPvPUser(data);

        if (sfsParams.ContainsKey("3"))
            new GameUpdateData(sfsParams.GetSFSObject("3")).Renew(false);

        // The callback runs only after the enemy and updates are in place, and it is cleared so it
        // fires only once.
        if (Protocol.ServerCallbackEvent != null)
        {
            Protocol.ServerCallbackEvent();
            Protocol.ServerCallbackEvent = null;
        }

        return true;
    }
}
