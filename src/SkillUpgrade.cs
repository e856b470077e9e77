public class SkillUpgrade
{
    /// <summary>
    /// Always two cost entries, from need_item_01 and need_item_02.
    /// </summary>
    public RewardSimpleData[] needItem = new RewardSimpleData[2];
}
