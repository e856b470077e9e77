using System;

// One entry of the guild history. Guild-wide events show the guild emblem, member events the
// member's leader hero.
public class GuildHistoryData
{
	public int leaderHeroId;
	public string name;
	public HistoryType type;
	public DateTime time;
	public string text;

	public bool isEmblem
	{
		get { return type != HistoryType.GUILD_JOIN && type != HistoryType.GUILD_EXIT && type != HistoryType.GUILD_CONTRIBUTE; }
	}

	public void Log()
	{
	}
}
