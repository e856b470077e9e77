// The rival guild matched for guild battle and today's battle count.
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
