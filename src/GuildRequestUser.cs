// A player who applied to join the guild.
public class GuildRequestUser
{
	public int id;
	public int userId;
	public int leaderHeroId;
	public int titleId;
	public int level;
	public int point;
	public string name;

	public void Log()
	{
	}
}
