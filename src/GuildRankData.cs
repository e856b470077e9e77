// One row of the guild ranking.
public class GuildRankData
{
	public int rank;
	public string name;
	public int level;
	public int point;
	public int member;
	public int emblemId;
	public string masterName;

	public void Log()
	{
	}
}
