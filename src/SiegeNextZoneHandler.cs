using Sfs2X.Core;
using Sfs2X.Entities.Data;

// The siege moves on to zone "1" with the monster links "2": the last zone's towers and obstacle
// go and the new zone's monsters come.
public class SiegeNextZoneHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.SiegeNext; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        short zone = sfsParams.GetShort("1");
        GameManager game = NonCreateSingleton<GameManager>.Instance;
        MonsterGenerator.Instance.DestroyTowerInCurrentZone();
        MonsterGenerator.Instance.DisableSiegeObstacle(game.multiZoneIndex - 1);
        game.SetMultiZoneIndex(zone);
        game.SetMonsterLink(sfsParams.GetByteArray("2"));
        MonsterGenerator.Instance.GenerateSiegeMonster();

        return true;
    }
}
