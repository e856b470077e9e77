// A guild's row in the guild dungeon ranking; joinNum is left null when the server omits it.
public class GuildScore
{
	public int rank;
	public int score;
	public int emblemId;
	public string guildName;
	public int guildLevel;
	public int playCount;
	public int? joinNum;
}
