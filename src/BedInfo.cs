public class BedInfo
{
    public int needLevel;
    public RewardSimpleData reward;
    public int maxRewardNum;
    public int rewardTime;
    public int nameId;

    public string Name
    {
        // Looked up on every read rather than stored.
        get { return LocalizationData.Instance.GetWord(nameId); }
    }
}
