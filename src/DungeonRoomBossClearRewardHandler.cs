// The reward for an open-world boss ("1" update block) goes to the run's loot, as a monster's
// drop does.
public class DungeonRoomBossClearRewardHandler : DungeonRoomMonsterDropItemHandler
{
    public override Protocol Code
    {
        get { return Protocol.DungeonRoomBossClearReward; }
    }
}
