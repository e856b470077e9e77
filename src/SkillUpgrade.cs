public class SkillUpgrade
{
    public int id;
    public int skillLevel;
    public int heroGrade;
    public RewardSimpleData[] needItem = new RewardSimpleData[2];
    public int successRate;
}
