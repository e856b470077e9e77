/// <summary>
/// Data for one world boss ranking entry: the player's rank, level, name and score, plus the level,
/// grade, transcend and strength of the hero shown.
/// </summary>
public class WorldBossRankInfo
{
    public int uid { get; set; }
    public int rank { get; set; }
    public int level { get; set; }
    public string userName { get; set; }
    public int score { get; set; }
    public int heroId { get; set; }
    public int heroLevel { get; set; }
    public int heroGrade { get; set; }
    public int heroTranscend { get; set; }
    public int heroStrength { get; set; }
}
