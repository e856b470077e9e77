using Sfs2X.Core;
using Sfs2X.Entities.Data;

// An attack on the training rabbit ("1" packed GuildTownDamage) is played by its attacker.
public class HitTrainingRabbitHandler : EventHandlerBase
{
    public override Protocol Code
    {
        get { return Protocol.AttackTrainingRabbit; }
    }

    public override bool HandleEvent(BaseEvent evt)
    {
        NonCreateSingleton<NetworkManager>.Instance.EndServerCheck();

        SFSObject sfsParams = (SFSObject)evt.Params["params"];
        if (sfsParams.ContainsKey("1"))
            NonCreateSingleton<MultiManager>.Instance.OnGuildTownAttack(sfsParams.GetByteArray("1"));

        return true;
    }
}
