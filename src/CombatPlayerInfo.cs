/// <summary>
/// Serializable record of one combat participant's display and match data: rank, title, nickname,
/// power, score, grade, level and win/loss counts.
/// </summary>
[System.Serializable]
public class CombatPlayerInfo
{
    public bool isMine;
    public int iconIndex;
    public int rank;
    public string title;
    public string nickname;
    public int fight;
    public int userId;
    public int score;
    public int heroGrade;
    public int level;
    public int winCount;
    public int loseCount;
    public int victories;
}
