public class SystemLevelUp
{
    public int level;
    public int levelPoint;
    public int rewardRuby;
    public int rewardSegel;
    public int rewardContents;
    public int rewardReputation;
    public int rewardEtc;
    public int rewardEtcValue;
}
