/// <summary>
/// The rival guild matched for guild battle and today's battle count.
/// </summary>
public class GuildBattleData
{
	public int enemyId;
	public string enemyName;
	public int enemyEmblemId;
	public int enemyLevel;
	public int enemyWin;
	public int enemyLose;
	public int battleCount;
}
